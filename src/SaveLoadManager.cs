using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the player's data in one file under Application.persistentDataPath.
/// </summary>
public static class SaveLoadManager {
	const int StartingAmmo = 100;

	static string FilePath {
		get { return Path.Combine (Application.persistentDataPath, "PlayerData.json"); }
	}

	public static PlayerData LoadData () {
		if (!File.Exists (FilePath)) {
			return StartingData ();
		}
		return JsonUtility.FromJson<PlayerData> (File.ReadAllText (FilePath));
	}

	public static void SaveDate (PlayerData data) {
		File.WriteAllText (FilePath, JsonUtility.ToJson (data));
	}

	// First run: the first bike, character and gun, and the first level of chapter 0.
	static PlayerData StartingData () {
		PlayerData data = new PlayerData ();
		data.Bikes = new[] { new ItemData { isUnlock = true }, new ItemData (), new ItemData () };
		data.character = new[] { new ItemData { isUnlock = true }, new ItemData () };
		data.Guns = new GunData[6];
		for (int i = 0; i < data.Guns.Length; i++) {
			data.Guns [i] = new GunData { isUnlock = i == 0, Ammo = StartingAmmo };
		}
		data.chapters = new[] {
			new ChapterData { isUnlock = true, unlockLevels = 1 },
			new ChapterData { unlockLevels = 1 }
		};
		return data;
	}
}
