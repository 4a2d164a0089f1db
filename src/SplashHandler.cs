using UnityEngine;

public class SplashHandler : MonoBehaviour {

	void Start () {
	
	}
}
