/*
 * Persistent audio singleton: one source switches between the clips MM and GP, and a second source
 * plays the button click.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    private static SoundManager _instance;
    public AudioClip MM,GP;
    public AudioSource clickSound;
    public AudioSource MyaudioSource;

    public static SoundManager Instance {
        get {
            if(_instance == null) {
                _instance = FindObjectOfType<SoundManager>();

                if(_instance && _instance.gameObject)
                    DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }

    private void Awake() {
        Debug.Log("Awake called !" + name);
        if(_instance == null) {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        } else {
            if(_instance != this) Destroy(gameObject);
        }

        MMBgSound();
    }

    /// <summary>
    /// Calling Play restarts the clip from its start, even when that clip is already playing.
    /// </summary>
    public void GPBgSound() {
        MyaudioSource.enabled = true;
        MyaudioSource.clip = GP;
        MyaudioSource.Play();
    }

    public void MMBgSound() {
        MyaudioSource.enabled = true;
        MyaudioSource.clip = MM;
        MyaudioSource.Play();
    }

    public void PlayClickSound() {
        clickSound.enabled = true;
        // A click that comes while the click sound is still playing is dropped, not restarted.
        if(!clickSound.isPlaying) clickSound.Play();
    }
}
