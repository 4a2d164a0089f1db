/*
 * Runs the character-choice menu. Start reloads the save, resets characterNumber to 1 and lets
 * SetLock and SetSpecs show the matching model, spec panel, price and buy or select button.
 * LeftFun and RightFun wrap activeObjectIdx and set characterNumber to index plus one. BuyButton
 * spends coins, PurchaseSuccessfully for phgc_characters unlocks index 1, and SelectVehicle stores
 * the number in GameManager.CurrentChracter and loads scene 5.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Stores;

public class CharacterSelectionHandler : MonoBehaviour
{

	public GameObject[] character;
	public GameObject[] specs;
	public Sprite[] pricesSprite;
	public int[] prices;
	public GameObject buyButton;
	public Text totalEarning;
	public Image price;

	public int activeObjectIdx;
	public Vector3 cameraOffset;
	public GameObject leftButton;
	public GameObject RightButton;
	/// <summary>
	/// Static and reset to 1 in Start; array reads use characterNumber - 1.
	/// </summary>
	public static int characterNumber = 1;
	public GameObject itemPurechesed;
	public GameObject lessCoins;
	public GameObject BuyAllCharaters;
	public GameObject BuyAllCharatersDialogue;
	public GameObject btnSelect;
	public GameObject Loading;
	void Start ()
	{		
		DataHandler.Instance.Data = SaveLoadManager.LoadData ();

		// Only hides the banner here; no interstitial is requested on this screen.
		if (!DataHandler.Instance.Data.removeAds && !GameManager.Instance.isAdsStop) {
			AdsUtility.hideBigBanner ();
		}
		characterNumber = 1;
		SetLock ();
		SetSpecs ();

		Init ();
	}

	void Init ()
	{	
		// The offer shows only when the key equals 3 (a missing key reads as 1) and character 1 is
		// locked.
		if (PlayerPrefs.GetInt ("UnlockAllDialogues", 1) == 3) {
			if (!DataHandler.Instance.Data.character [1].isUnlock ) {

				BuyAllCharatersDialogue.SetActive (true);

			}
		}
	}

	void SetLock ()
	{
		
		if (DataHandler.Instance.Data.character [characterNumber - 1].isUnlock) {
			buyButton.SetActive (false);
			btnSelect.SetActive (true);
			price.enabled = false;
			
		} else {
			price.sprite = pricesSprite [characterNumber - 1];
			price.enabled = true;
			buyButton.SetActive (true);
			btnSelect.SetActive (false);
		}
		totalEarning.text = DataHandler.Instance.Data.coins.ToString ();
	

		// Character index 1 alone decides whether the buy-all button stays visible.
		if (DataHandler.Instance.Data.character [1].isUnlock ) {
			BuyAllCharaters.SetActive (false);

		} else {
			BuyAllCharaters.SetActive (true);

		}
	}

	public void btnBuyAllBikes ()
	{

		SoundManager.Instance.PlayClickSound ();
		// Passes product index 9; the unlock is applied only in PurchaseSuccessfully, for id
		// phgc_characters.
		Purchaser.Instance.buy (this.gameObject, 9);
	}

	void SetSpecs ()
	{	

		for (int i = 0; i < character.Length; i++) {
			specs [i].SetActive (false);
			character [i].SetActive (false);

		}
		specs [characterNumber - 1].SetActive (true);
		character [characterNumber - 1].SetActive (true);
	}

	public void BuyButton ()
	{
		
		SoundManager.Instance.PlayClickSound ();
		DataHandler.Instance.Data = SaveLoadManager.LoadData ();

		// For example, 500 coins and a price of 200 leave 300. That value is saved before SetLock
		// refreshes the coin text and swaps the buy button for the select button.
		if (DataHandler.Instance.Data.coins >= prices [characterNumber - 1]) {
			buyButton.SetActive (false);
			DataHandler.Instance.Data.coins -= prices [characterNumber - 1];
			DataHandler.Instance.Data.character [characterNumber - 1].isUnlock = true;		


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
		GameManager.Instance.CurrentChracter = characterNumber;

		SceneManager.LoadScene (5);
	}

	public void LeftFun ()
	{
		SoundManager.Instance.PlayClickSound ();
		activeObjectIdx--;
		if (activeObjectIdx == -1) {
			activeObjectIdx = character.Length - 1;

		}

		characterNumber = activeObjectIdx + 1;


		SetLock ();
		SetSpecs ();
	}

	public void RightFun ()
	{
		SoundManager.Instance.PlayClickSound ();
		activeObjectIdx++;
		// Wraps forward: stepping past the last character returns to index 0, characterNumber 1.
		if (activeObjectIdx == character.Length) {
			activeObjectIdx = 0;
		}

		characterNumber = activeObjectIdx + 1;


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
		case "phgc_characters":
			DataHandler.Instance.Data = SaveLoadManager.LoadData ();
			DataHandler.Instance.Data.character [1].isUnlock = true;

			SaveLoadManager.SaveDate (DataHandler.Instance.Data);
			itemPurechesed.SetActive (true);
			SetLock ();
			break;
		}
	}

	public void BackButton ()
	{
		SoundManager.Instance.PlayClickSound ();
		SceneManager.LoadScene (3);

	}
}
