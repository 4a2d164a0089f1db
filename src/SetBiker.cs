using UnityEngine;

/// <summary>
/// Holds biker objects and avatars only; it has no behaviour of its own.
/// </summary>
public class SetBiker : MonoBehaviour
{

	public GameObject[ ] Biker;
	GameObject currentBiker;
	public Avatar[ ] BikerAvatar;
	Animator myanim;

}
