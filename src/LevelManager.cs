using System;
using UnityEngine;

/// <summary>
/// The gameplay scene's manager: sets up the level and bike chosen in the menus and completes the
/// level once its objectives are done.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public static LevelManager Instance;

	public Level_Data[] Levels;
	public GameObject[] Bikes;
	public Game_Dialogues Dialogues;
	public string[] Instruction;
	public int Objectives;
	public GameObject CurrentBike;

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
		Levels [GameManager.Instance.CurrentLevel - 1].LevelObject.SetActive (true);
		CurrentBike = Bikes [GameManager.Instance.CurrentBike - 1];
		CurrentBike.SetActive (true);
		SoundManager.Instance.GPBgSound ();
		GameManager.Instance.isgamestart = true;
	}

	/// <summary>
	/// With no objectives left, opens the next level of the chosen mode's chapter (10 at most),
	/// saves it and shows the level complete dialogue.
	/// </summary>
	public void OnLevelCheck ()
	{
		if (Objectives <= 0) {
			DataHandler.Instance.Data = SaveLoadManager.LoadData ();
			ChapterData chapter = DataHandler.Instance.Data.chapters [GameManager.Instance.isSimpleMode ? 0 : 1];
			int nextLevel = Math.Min (GameManager.Instance.CurrentLevel + 1, 10);
			if (chapter.unlockLevels < nextLevel) {
				chapter.unlockLevels = nextLevel;
			}
			SaveLoadManager.SaveDate (DataHandler.Instance.Data);
			Dialogues.LevelComplete.SetActive (true);
		}
	}
}
