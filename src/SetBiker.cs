using UnityEngine;

public class SetBiker : MonoBehaviour
{

	public GameObject[ ] Biker;
	GameObject currentBiker;
	public Avatar[ ] BikerAvatar;
	Animator myanim;

	/// <summary>
	/// Shows the biker chosen on the character screen and gives its animator that biker's avatar.
	/// </summary>
	void Start ()
	{
		currentBiker = Biker [GameManager.Instance.CurrentChracter - 1];
		currentBiker.SetActive (true);
		myanim = currentBiker.GetComponent<Animator> ();
		myanim.avatar = BikerAvatar [GameManager.Instance.CurrentChracter - 1];
	}

}
