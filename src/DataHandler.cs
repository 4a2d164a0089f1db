/*
 * One shared PlayerData slot: screens load it through SaveLoadManager into Instance.Data, change
 * it and save it back. The Serializable classes below are the saved shape, with guns and chapters
 * adding to ItemData's unlock flag.
 */
using System;

/// <summary>
/// Holds the player's data as last loaded by a screen.
/// </summary>
public class DataHandler {
	public static readonly DataHandler Instance = new DataHandler ();

	public PlayerData Data;
}

[Serializable]
public class PlayerData {
	public int coins;
	public bool removeAds;
	public bool unlockGame;
	public bool isUnlimitedAmmo;
	public ItemData[] Bikes;
	public ItemData[] character;
	public GunData[] Guns;
	public ChapterData[] chapters;
}

[Serializable]
public class ItemData {
	public bool isUnlock;
}

[Serializable]
public class GunData : ItemData {
	public int Ammo;
}

[Serializable]
public class ChapterData : ItemData {
	public int unlockLevels;
}
