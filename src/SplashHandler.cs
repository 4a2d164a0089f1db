/*
 * Loads build-index scene 1 as soon as the splash scene starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashHandler : MonoBehaviour {

	void Start () {
		SceneManager.LoadScene (1);
	}
}
