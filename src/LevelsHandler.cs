/*
 * Runs the level-select menu. Start restores normal time, loads the save and enables the
 * second-mode button if chapter 1 is unlocked. ModeSelection records the chosen mode, then
 * LevelStatus and Init read that mode's chapter (0 for simple, 1 otherwise) to enable level
 * buttons and decide on the unlock offer. PlayLevel stores the level and loads scene 3
 * asynchronously while Update drives the progress bar, and PurchaseSuccessfully applies level and
 * chapter purchases to the save.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Stores;
using ConsoliDLL;

public class LevelsHandler : MonoBehaviour
{

	[Header ("Level Buttons")]
	public List<Button> LevelButtons = new List<Button> ();
	public GameObject Load_Screen;
	public bool Locked;
	private AsyncOperation async;
	public Slider FillBar;
	public GameObject unlockLevels;
	public GameObject unlockchapters;
	public GameObject unlockLevelsDialogue;
	public Button Mode2Btn;

	void Awake(){
	}
	// Use this for initialization
	void Start ()
	{
		// timeScale survives scene loads, so this undoes any pause left by an earlier scene.
		Time.timeScale = 1;
		FillBar.value = 0;
		DataHandler.Instance.Data = SaveLoadManager.LoadData ();

		if (!DataHandler.Instance.Data.removeAds && !GameManager.Instance.isAdsStop) {
			ConsoliAds.Instance.ShowInterstitial (0);
		}
		if (DataHandler.Instance.Data.chapters [1].isUnlock) {
			Mode2Btn.interactable = true;
			unlockchapters.SetActive (false);
		}

	}

	void Init(){
	 	
		int unlockLevels = 1;
		if (GameManager.Instance.isSimpleMode) {
			unlockLevels = DataHandler.Instance.Data.chapters [0].unlockLevels;
		} else {
			unlockLevels = DataHandler.Instance.Data.chapters [1].unlockLevels;
		}
		if (PlayerPrefs.GetInt ("UnlockAllDialogues", 1) == 1) {
			if (unlockLevels < 10) {
				unlockLevelsDialogue.SetActive (true);
			}
		}
	}
	public void btnUnlockLevels ()
	{
		SoundManager.Instance.PlayClickSound ();
		if (GameManager.Instance.isSimpleMode) {
			// Product 3 is used for simple mode and 10 otherwise, matching the phgc_levels and
			// phgc_levels2 cases below.
			Purchaser.Instance.buy (this.gameObject,3);
		} else {
			Purchaser.Instance.buy (this.gameObject,10);
		}
	}

	public void btnUnlockChapters ()
	{
		SoundManager.Instance.PlayClickSound ();
		Purchaser.Instance.buy (this.gameObject, 11);
	}

	// Update is called once per frame
	void Update ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			// Escape button was pressed
			if (Input.GetKey (KeyCode.Escape)) {
				
				Application.LoadLevel (1);
			}
		}

		if (async != null) {
			FillBar.value = async.progress;
			// Async progress stops near 0.9 until the scene activates, so the bar is snapped to
			// full at that point.
			if (async.progress >= 0.9f) {
				FillBar.value = 1;
			}
		}
	}

	void LevelStatus ()
	{
		DataHandler.Instance.Data = SaveLoadManager.LoadData ();
		int unlockLevels = 1;
		if (GameManager.Instance.isSimpleMode) {
			unlockLevels = DataHandler.Instance.Data.chapters [0].unlockLevels;
		} else {
			unlockLevels = DataHandler.Instance.Data.chapters [1].unlockLevels;
		}
		for (int i = 0; i < LevelButtons.Count; i++) {
			// Locks buttons from unlockLevels onward only when Locked is set. With unlockLevels 3
			// and 10 buttons, buttons 0–2 stay usable and 3–9 are disabled.
			if (i >= unlockLevels && Locked) {
				LevelButtons [i].interactable = false;
			} else {
				LevelButtons [i].interactable = true;
			}
		}

		if (unlockLevels >= 10) {
			// The local int shadows the field, so this. is needed to reach the GameObject.
			this.unlockLevels.SetActive (false);
		}
	}

	public void PlayLevel (int level)
	{
		SoundManager.Instance.PlayClickSound ();
		GameManager.Instance.CurrentLevel = level;
		GameManager.Instance.SessionStatus = 1;
		StartCoroutine (LevelStart ());
	}

	IEnumerator LevelStart ()
	{
		async = Application.LoadLevelAsync (3);

		// wait until scene is completely load
		yield return async;

	}

	// Button On Click to define Modes (Simple and Chase) and Levels
	public void ModeSelection (bool issimplemode)
	{

		GameManager.Instance.isSimpleMode = issimplemode;

		// LevelStatus reloads the save first, so Init then reads current unlock counts.
		LevelStatus ();
		Init ();

	}

	public void BackBtn ()
	{
		SoundManager.Instance.PlayClickSound ();
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex - 1);

	}


	public void GameQuit ()
	{
		Application.Quit ();
	}

	public void PurchaseSuccessfully(string id){

		Debug.LogError ("=====================" + id);
		// The save is reloaded for every id; unknown ids change nothing else.
		DataHandler.Instance.Data = SaveLoadManager.LoadData ();
		switch (id) {
		case "phgc_levels":
			DataHandler.Instance.Data.chapters [0].unlockLevels = 10;
			SaveLoadManager.SaveDate (DataHandler.Instance.Data);
			unlockLevelsDialogue.SetActive (false);
			LevelStatus ();

			break;
		case "phgc_levels2":
			DataHandler.Instance.Data.chapters [1].unlockLevels = 10;
			SaveLoadManager.SaveDate (DataHandler.Instance.Data);
			unlockLevelsDialogue.SetActive (false);
			LevelStatus ();

			break;
		case "phgc_chapters":
			DataHandler.Instance.Data.chapters [1].isUnlock = true;
			Mode2Btn.interactable = true;
			unlockchapters.SetActive (false);
			SaveLoadManager.SaveDate (DataHandler.Instance.Data);
			break;
		}
	}

}
