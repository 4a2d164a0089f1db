using UnityEngine;

public class BikeDrop : MonoBehaviour
{
	public GameObject Player;

	/// <summary>
	/// Gets the rider off: the bike stops and the on-foot player appears at it.
	/// </summary>
	public void BikeExitbtn ()
	{
		GetComponent<Rigidbody> ().isKinematic = true;
		Player.transform.position = transform.position;
		Player.SetActive (true);
	}
}
