/*
 * Forwards a button press to BikeExitbtn on LevelManager's current bike.
 */
using UnityEngine;

public class SetBike : MonoBehaviour
{		
	public void Bikeexit ()
	{
		LevelManager.Instance.CurrentBike.GetComponent<BikeDrop> ().BikeExitbtn ();
	}

}
