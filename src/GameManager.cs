/*
 * Keeps one GameManager alive across scene loads and holds the session flags and selection indices
 * that other screens read and write, such as isFirsttime, IsGameStart and isAdsStop. The other
 * classes here are serializable groups of fields that Unity shows in the Inspector, for level
 * setup, sound effects and dialog panels.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The session state that every screen reads, kept across scenes.
/// </summary>
public class GameManager : MonoBehaviour {
	/// <summary>
	/// Set by the first Awake or by the Instance getter; any later copy finds it non-null and
	/// destroys itself.
	/// </summary>
	private static GameManager _instance;

	public bool isAdsStop;
	public bool isSimpleMode;
	public bool isFirsttime = true;
	public bool IsGameStart;
	public bool isgamestart;
	public int CurrentBike;
	public int CurrentChracter;
	public int CurrentLevel;
	public int SessionStatus;
	public int CarObjectives;
	public int InstructionCount;

	/// <summary>
	/// Lazy lookup for callers that run before any Awake; it returns null when no GameManager
	/// exists in the loaded scenes.
	/// </summary>
	public static GameManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<GameManager> ();

				if (_instance && _instance.gameObject)
					DontDestroyOnLoad (_instance.gameObject);
			}

			return _instance;
		}
	}

	private void Awake () {
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			// Reloading a scene brings a fresh copy of this object; destroying it keeps the values
			// held by the surviving instance.
			if (_instance != this) Destroy (gameObject);
		}
	}
}

[Serializable]
public class Level_Data {
	public GameObject LevelObject;
	public Transform SpawnPoint;
	public GameObject CutScene;
	public float CutSceneTime;
	public int Objective;
	[Tooltip("Level Time will not be considered if this field is unchecked.")]
	public bool isTimeBased;
	public float LevelTime;
	[Multiline]
	public string Instruction;
}

[Serializable]
public class SFX_Objects {
	public GameObject Background_SFX;
	public AudioSource FXAudioSource;
	public AudioClip LevelCompleteSFX;
	public AudioClip LevelFailedSFX;
	public GameObject CoundDownSFX;
}

[Serializable]
public class Game_Dialogues {
	public GameObject LevelComplete;
	public GameObject FinalComplete;
	public GameObject LevelFailed;
	public GameObject GameExit;
	public GameObject Instruction_Panel;
	public GameObject ScoreUploadDilod;
	public GameObject LoadingScreen;
	public GameObject Timer;
	public Text Timer_txt;
	public Text InstructionText;

}
