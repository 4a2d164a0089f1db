/*
 * Runs the bike-choice menu. Start reloads the save, resets the choice to bike 1, then SetLock and
 * SetSpecs make the buttons, price image, coin text and shown model match that choice. LeftFun and
 * RightFun move activeObjectIdx around the array and derive vehcileNumber from it, and every
 * lookup reads that value as a 1-based number. BuyButton spends coins and saves,
 * PurchaseSuccessfully applies the all-bikes unlock, and SelectVehicle hands the number to
 * GameManager before loading scene 4.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Stores;

public class BikeSelectionHandler : MonoBehaviour
{

	public GameObject[] guns;
	public GameObject[] specs;
	public Sprite[] pricesSprite;
	public int[] prices;
	public GameObject buyButton;
	public Text totalEarning;
	public Image price;
	public int activeObjectIdx=0;
	public Vector3 cameraOffset;
	public GameObject leftButton;
	public GameObject RightButton;
	/// <summary>
	/// Static, so the value outlives this screen. Start resets it to 1, and all array reads use
	/// vehcileNumber - 1.
	/// </summary>
	public static int vehcileNumber = 1;
	public GameObject itemPurechesed;
	public GameObject lessCoins;
	public GameObject BuyAllBikes;
	public GameObject BuyAllBikesDialogue;
	public GameObject btnSelect;
	public GameObject Loading;
	void Start ()
	{		
		DataHandler.Instance.Data = SaveLoadManager.LoadData ();

		if (!DataHandler.Instance.Data.removeAds && !GameManager.Instance.isAdsStop) {
			AdsUtility.hideBigBanner ();
			ConsoliAds.Instance.ShowInterstitial (1);
		}
		vehcileNumber = 1;
		SetLock ();
		SetSpecs ();

	

		Init ();
	}


	void Init ()
	{	

		// GetInt falls back to 1 when the key is missing, so the offer shows only when the key has
		// been set to 2 and bike 1 or 2 is still locked.
		if (PlayerPrefs.GetInt ("UnlockAllDialogues", 1) == 2) {
			if (!DataHandler.Instance.Data.Bikes [1].isUnlock || !DataHandler.Instance.Data.Bikes [2].isUnlock ) {
				BuyAllBikesDialogue.SetActive (true);
			}
		}
	}

	void SetLock ()
	{
		
		if (DataHandler.Instance.Data.Bikes [vehcileNumber - 1].isUnlock) {
			buyButton.SetActive (false);
			btnSelect.SetActive (true);
			price.enabled = false;
			
		} else {
			price.sprite = pricesSprite [vehcileNumber - 1];
			price.enabled = true;
			buyButton.SetActive (true);
			btnSelect.SetActive (false);
		}
		totalEarning.text = DataHandler.Instance.Data.coins.ToString ();

		// Only bikes at indices 1 and 2 decide whether the buy-all offer stays; index 0 is not
		// checked.
		if (DataHandler.Instance.Data.Bikes [1].isUnlock && DataHandler.Instance.Data.Bikes [2].isUnlock) {
			BuyAllBikes.SetActive (false);
			BuyAllBikesDialogue.SetActive (false);
		} else {
			BuyAllBikes.SetActive (true);
		}
	}

	public void btnBuyAllBikes ()
	{

		Purchaser.Instance.buy (this.gameObject, 1);
		SoundManager.Instance.PlayClickSound ();
	}

	void SetSpecs ()
	{	

		// The loop runs over guns.Length, so specs needs at least that many entries. Everything is
		// hidden before the chosen pair is shown.
		for (int i = 0; i < guns.Length; i++) {
			specs [i].SetActive (false);
			guns [i].SetActive (false);

		}
		specs [vehcileNumber - 1].SetActive (true);
		guns [vehcileNumber - 1].SetActive (true);
	}

	public void BuyButton ()
	{
		
		SoundManager.Instance.PlayClickSound ();
		// Reloads from disk so the coin check and deduction start from the saved state. Equal
		// coins are enough: 300 coins and a price of 300 leave 0.
		DataHandler.Instance.Data = SaveLoadManager.LoadData ();

		if (DataHandler.Instance.Data.coins >= prices [vehcileNumber - 1]) {
			buyButton.SetActive (false);
			DataHandler.Instance.Data.coins -= prices [vehcileNumber - 1];
			DataHandler.Instance.Data.Bikes [vehcileNumber - 1].isUnlock = true;		

			SaveLoadManager.SaveDate (DataHandler.Instance.Data);
			itemPurechesed.SetActive (true);
			SetLock ();
		} else {
			lessCoins.SetActive (true);
			Debug.Log ("yOU DON HAVE ENOUGH  CASH");
		}
	
	}

	public void SelectVehicle ()
	{
		SoundManager.Instance.PlayClickSound ();
		GameManager.Instance.CurrentBike = vehcileNumber;

		SceneManager.LoadScene (4);
	}

	public void LeftFun ()
	{
		SoundManager.Instance.PlayClickSound ();
		activeObjectIdx--;
		// Wraps backwards: with 3 bikes, index 0 becomes -1 and then 2, giving vehcileNumber 3.
		if (activeObjectIdx == -1) {
			activeObjectIdx = guns.Length - 1;

		}

		vehcileNumber = activeObjectIdx + 1;


		SetLock ();
		SetSpecs ();
	}

	public void RightFun ()
	{
		SoundManager.Instance.PlayClickSound ();
		activeObjectIdx++;
		if (activeObjectIdx == guns.Length) {
			activeObjectIdx = 0;
		}

		vehcileNumber = activeObjectIdx + 1;


		SetLock ();
		SetSpecs ();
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
		case "phgc_bikes":
			DataHandler.Instance.Data = SaveLoadManager.LoadData ();
			DataHandler.Instance.Data.Bikes [1].isUnlock = true;
			DataHandler.Instance.Data.Bikes [2].isUnlock = true;

			SaveLoadManager.SaveDate (DataHandler.Instance.Data);
			itemPurechesed.SetActive (true);
			SetLock ();
			break;
		}
	}

	public void BackButton ()
	{
		SoundManager.Instance.PlayClickSound ();
		SceneManager.LoadScene (2);

	}
}
