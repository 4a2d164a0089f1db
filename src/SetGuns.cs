/*
 * On Awake, copies saved gun unlocks and ammo onto the scene's PlayerWeapons, pairing weapon slot
 * i with saved gun i - 1; slot 0 is skipped.
 */
using UnityEngine;

public class SetGuns : MonoBehaviour
{

	public PlayerWeapons pw;

	void Awake ()
	{


		Debug.Log (Application.dataPath);
		pw = FindObjectOfType<PlayerWeapons> ();
		DataHandler.Instance.Data = SaveLoadManager.LoadData ();

		for (int i = 1; i < pw.weaponOrder.Length; i++) {
			if (DataHandler.Instance.Data.Guns [i - 1].isUnlock) {
				pw.weaponOrder [i].GetComponent<WeaponBehavior> ().haveWeapon = true;
				if (!DataHandler.Instance.Data.isUnlimitedAmmo) {
					// Saved ammo fills the clip first and the rest goes to reserve: 45 saved with
					// a 30-round clip gives 30 loaded and 15 spare.
					if (DataHandler.Instance.Data.Guns [i - 1].Ammo > pw.weaponOrder [i].GetComponent<WeaponBehavior> ().bulletsPerClip) {
						pw.weaponOrder [i].GetComponent<WeaponBehavior> ().bulletsLeft = pw.weaponOrder [i].GetComponent<WeaponBehavior> ().bulletsPerClip;
						pw.weaponOrder [i].GetComponent<WeaponBehavior> ().ammo = DataHandler.Instance.Data.Guns [i - 1].Ammo - pw.weaponOrder [i].GetComponent<WeaponBehavior> ().bulletsPerClip;
					} else {
						pw.weaponOrder [i].GetComponent<WeaponBehavior> ().bulletsLeft = DataHandler.Instance.Data.Guns [i - 1].Ammo;
					}
				} else {
					pw.weaponOrder [i].GetComponent<WeaponBehavior> ().bulletsLeft = pw.weaponOrder [i].GetComponent<WeaponBehavior> ().bulletsPerClip;
					// Unlimited mode loads a full clip and sets reserve to 1000.
					pw.weaponOrder [i].GetComponent<WeaponBehavior> ().ammo = 1000;
				}
			}

		}

	}
}
