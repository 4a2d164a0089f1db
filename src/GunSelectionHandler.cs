/*
 * Runs the gun-choice menu, where the buses array holds the gun models. Start reloads the save,
 * resets GunNumber to 1, and SetLock and SetSpecsAndGUn show the chosen model, its spec panel, its
 * price or select button and the coin total. LeftFun and RightFun wrap activeObjectIdx and set
 * GunNumber to index plus one. Coin purchases and the phgc_guns purchase write to Guns in the save
 * and refresh the view. SelectVehicle shows the loading panel and loads scene 6 asynchronously
 * through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Stores;

public class GunSelectionHandler : MonoBehaviour
{
	
	public GameObject[] buses;
	public GameObject[] specs;
	public int[] prices;
	public Sprite[] pricesSprite;
	public Image price;
	public GameObject buyButton;
	public Text totalEarning;
	/// <summary>
	/// 1-based; every Guns, prices and pricesSprite lookup subtracts one.
	/// </summary>
	public int GunNumber=1;
	public int activeObjectIdx;
	public Vector3 cameraOffset;
	public GameObject leftButton;
	public GameObject RightButton;
	public Text EarnedCoins;
	public GameObject itemPurechesed;
	public GameObject lessCoins;
	public GameObject BuyAllGuns;
	public GameObject BuyAllGunsDialogue;
	public GameObject btnSelect;
	public GameObject Loading;
	/// <summary>
	/// Holds the scene load started in LevelStart.
	/// </summary>
	private AsyncOperation async;
	void Update ()
	{
	}
	void Start ()
	{		
		DataHandler.Instance.Data = SaveLoadManager.LoadData ();
		// Unlike the checks on the other screens, this one ignores GameManager.isAdsStop.
		if (!DataHandler.Instance.Data.removeAds) {
			AdsUtility.hideBigBanner ();
		}
		GunNumber = 1;
		SetLock ();
		SetSpecsAndGUn ();

		Init ();
	}

	void Init ()
	{	
		
		// Shows the offer when the key equals 4 and any of guns 1 to 4 is locked. It then sets the
		// key back to 1, so later visits skip the offer until the key is 4 again.
		if (PlayerPrefs.GetInt ("UnlockAllDialogues", 1) == 4) {
			if (!DataHandler.Instance.Data.Guns [1].isUnlock || !DataHandler.Instance.Data.Guns [2].isUnlock || !DataHandler.Instance.Data.Guns [3].isUnlock || !DataHandler.Instance.Data.Guns [4].isUnlock ) {
				BuyAllGunsDialogue.SetActive (true);
				PlayerPrefs.SetInt ("UnlockAllDialogues", 1);
			}
		}
	}

	void SetLock ()
	{
		
		if (DataHandler.Instance.Data.Guns [GunNumber - 1].isUnlock) {
			buyButton.SetActive (false);
			btnSelect.SetActive (true);
			price.enabled = false;

		} else {
			price.sprite = pricesSprite [GunNumber - 1];
			price.enabled = true;
			buyButton.SetActive (true);
			btnSelect.SetActive (false);
		}
		totalEarning.text = DataHandler.Instance.Data.coins.ToString ();
			



		// Guns 1 to 4 decide whether the buy-all button stays; gun 0 is never checked.
		if (DataHandler.Instance.Data.Guns [1].isUnlock && DataHandler.Instance.Data.Guns [2].isUnlock && DataHandler.Instance.Data.Guns [3].isUnlock && DataHandler.Instance.Data.Guns [4].isUnlock) {
			BuyAllGuns.SetActive (false);
			BuyAllGunsDialogue.SetActive (false);
		} else {
			BuyAllGuns.SetActive (true);
		}
	}



	public void btnBuyAllCharacter ()
	{
		SoundManager.Instance.PlayClickSound ();
		Purchaser.Instance.buy (this.gameObject, 2);
	}

	void SetSpecsAndGUn ()
	{	

		for (int i = 0; i < buses.Length; i++) {
			specs [i].SetActive (false);
			buses [i].SetActive (false);

		}
		specs [GunNumber - 1].SetActive (true);
		buses [GunNumber - 1].SetActive (true);
	}

	public void BackButton ()
	{
		SoundManager.Instance.PlayClickSound ();
		SceneManager.LoadScene (4);

	}

	public void BuyButton ()
	{
		
		SoundManager.Instance.PlayClickSound ();
		DataHandler.Instance.Data = SaveLoadManager.LoadData ();

		// The save was reloaded first, so the check uses stored coins: 1000 coins and a price of
		// 750 leave 250.
		if (DataHandler.Instance.Data.coins >= prices [GunNumber - 1]) {
			buyButton.SetActive (false);
			DataHandler.Instance.Data.coins -= prices [GunNumber - 1];
			DataHandler.Instance.Data.Guns [GunNumber - 1].isUnlock = true;

			SaveLoadManager.SaveDate (DataHandler.Instance.Data);

			itemPurechesed.SetActive (true);
			SetLock ();
		} else {
			lessCoins.SetActive (true);
			Debug.Log ("yOU DON HAVE ENOUGH  CASH");
		}
	}

	//Set the current selected BUS GUN and Load Level
	public void SelectVehicle ()
	{
		Loading.SetActive (true);
		SoundManager.Instance.PlayClickSound ();
		// Ads run before the coroutine starts, while the Loading panel is already visible.
		if (!DataHandler.Instance.Data.removeAds && !GameManager.Instance.isAdsStop) {
			ConsoliAds.Instance.ShowInterstitial (6);
			AdsUtility.showBigBanner (BigBannerPosition.Right);
		}
		StartCoroutine (LevelStart ());
	}

	IEnumerator LevelStart ()
	{
		// Yielding the AsyncOperation resumes the coroutine only once scene 6 has finished
		// loading.
		async = Application.LoadLevelAsync (6);

		// wait until scene is completely load
		yield return async;

	}

	public void LeftFun ()
	{
		SoundManager.Instance.PlayClickSound ();
		activeObjectIdx--;
		if (activeObjectIdx == -1) {
			activeObjectIdx = buses.Length - 1;

		}

		GunNumber = activeObjectIdx + 1;


		SetLock ();
		SetSpecsAndGUn ();
	}

	public void RightFun ()
	{
		SoundManager.Instance.PlayClickSound ();
		activeObjectIdx++;
		// Past the last gun the index wraps to 0, so GunNumber returns to 1.
		if (activeObjectIdx == buses.Length) {
			activeObjectIdx = 0;
		}

		GunNumber = activeObjectIdx + 1;

		SetLock ();

		SetSpecsAndGUn ();
	}

	public void hideItemPurchesed ()
	{
		SoundManager.Instance.PlayClickSound ();
		itemPurechesed.SetActive (false);
		lessCoins.SetActive (false);
	}

	public void PurchaseSuccessfully (string id)
	{
		switch (id) {
		case "phgc_guns":
			DataHandler.Instance.Data = SaveLoadManager.LoadData ();
			// Indices 1 to 5 are unlocked, so Guns must hold at least six entries.
			DataHandler.Instance.Data.Guns [1].isUnlock = true;
			DataHandler.Instance.Data.Guns [2].isUnlock = true;
			DataHandler.Instance.Data.Guns [3].isUnlock = true;
			DataHandler.Instance.Data.Guns [4].isUnlock = true;
			DataHandler.Instance.Data.Guns [5].isUnlock = true;

			SaveLoadManager.SaveDate (DataHandler.Instance.Data);
			itemPurechesed.SetActive (true);
			SetLock ();
			break;
		}
	}
}
