/*
 * Once this object comes within Dis of target, freezes Player a single time, guarded by isStop.
 * The helicopter variant also turns Player toward target.
 */
using UnityEngine;

public class StopCar : MonoBehaviour
{
	/// <summary>
	/// Trigger distance in world units, compared every frame.
	/// </summary>
	public float Dis=20;
	public	GameObject target;
	public	GameObject Player;

	bool isStop;

	public bool IsCar;
	public bool isHelicopter;
	public GameObject flush;

	// Use this for initialization
	void Start ()
	{		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		if (Vector3.Distance (transform.position, target.transform.position) < Dis) {
			if (!isStop) {
				 	isStop = true;
					if (IsCar) {
						Player.GetComponent<Rigidbody> ().isKinematic = true;
						Player.GetComponent<RCC_CarControllerV3> ().enabled = false;
						Player.GetComponent<RCC_AICarController> ().enabled = false;
					} else if (isHelicopter) {
						Player.GetComponent<Rigidbody> ().isKinematic = true;
						Player.GetComponent<RCC_CarControllerV3> ().enabled = false;
						Player.GetComponent<RCC_AICarController> ().enabled = false;
						Player.transform.LookAt(target.transform);
						// Starts immediately and repeats every 2 s, each time activating flush;
						// nothing here cancels it.
						InvokeRepeating ("ShootGunHelicopter", 0f, 2f);
					}
			}
		}
		
	}

	void ShootGunHelicopter ()
	{
		flush.SetActive (true);
	}
		
}
