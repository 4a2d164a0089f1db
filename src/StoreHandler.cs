/*
 * Runs the shop screen. On Start it reloads saved data, disables the products already owned and
 * shows the coin total. Each buy button passes an index into Purchaser.inapps together with this
 * GameObject. When the store finishes, Purchaser calls PurchaseSuccessfully here, which applies
 * the product to the DataHandler data, saves it and refreshes the buttons and coin text.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreHandler : MonoBehaviour {
    public Text totalEarning;

    public Image CoinsButton, InappsButton;

    public Sprite[] coinsbuttonSprite;

    public Sprite[] inappsbuttonSprite;

    public Button UnlockAllBtn, gunsButton, bikesbtn, levelsbutton, removeadsbtn, chapterButton;

    public GameObject btn2, btn3;

    public Sprite levelsunlock2;

    /// <summary>
    /// Swaps the two tab images: true gives CoinsButton sprite 0 and InappsButton sprite 1, and
    /// false does the reverse; each array needs at least two sprites.
    /// </summary>
    public void ChangeButtonSprite(bool isCoins)
    {
        if(isCoins)
        {
            CoinsButton.sprite = coinsbuttonSprite[0];
            InappsButton.sprite = inappsbuttonSprite[1];
        } else {
            CoinsButton.sprite = coinsbuttonSprite[1];
            InappsButton.sprite = inappsbuttonSprite[0];
        }
    }

    /// <summary>
    /// Each product has a main button and a sibling named Buy under the same parent, and both are
    /// disabled once the product is owned. Transform.Find returns null when no such child exists,
    /// so a renamed child throws here. Buttons are only ever disabled, never re-enabled.
    /// </summary>
    private void CheckItems()
    {
        if(DataHandler.Instance.Data.unlockGame) {
            UnlockAllBtn.interactable = false;
            gunsButton.interactable = false;
            bikesbtn.interactable = false;
            levelsbutton.interactable = false;
            removeadsbtn.interactable = false;
            chapterButton.interactable = false;

            UnlockAllBtn.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
            gunsButton.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
            bikesbtn.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
            levelsbutton.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
            removeadsbtn.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
            chapterButton.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
        }

        // The bike pack counts as owned when bikes 1 and 2 are unlocked, which is what phgc_bikes
        // grants.
        if(DataHandler.Instance.Data.Bikes[1].isUnlock && DataHandler.Instance.Data.Bikes[2].isUnlock) {
            bikesbtn.interactable = false;
            bikesbtn.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
        }

        if(DataHandler.Instance.Data.chapters[0].unlockLevels >= 10) {
            levelsbutton.interactable = false;
            levelsbutton.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
        }

        // Once the second chapter is open, the chapter button changes image and its purchase
        // switches to the second levels pack (see unlockChapters).
        if(DataHandler.Instance.Data.chapters[1].isUnlock) {
            chapterButton.GetComponent<Image>().sprite = levelsunlock2;
        }

        if(DataHandler.Instance.Data.chapters[1].unlockLevels >= 10) {
            chapterButton.interactable = false;
            chapterButton.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
        }

        // Guns 1 to 4 decide ownership here; gun 5 is not tested.
        if(DataHandler.Instance.Data.Guns[1].isUnlock &&
           DataHandler.Instance.Data.Guns[2].isUnlock &&
           DataHandler.Instance.Data.Guns[3].isUnlock &&
           DataHandler.Instance.Data.Guns[4].isUnlock) {
            gunsButton.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
            gunsButton.interactable = false;
        }

        if(DataHandler.Instance.Data.removeAds) {
            removeadsbtn.interactable = false;
            removeadsbtn.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
        }

        // Same test as the main menu's unlock dialog: owning everything one item at a time also
        // disables the full-game and remove-ads purchases.
        if(DataHandler.Instance.Data.unlockGame || (DataHandler.Instance.Data.character[1].isUnlock &&
                                                    DataHandler.Instance.Data.Bikes[1].isUnlock &&
                                                    DataHandler.Instance.Data.Bikes[2].isUnlock &&
                                                    DataHandler.Instance.Data.Guns[1].isUnlock &&
                                                    DataHandler.Instance.Data.Guns[2].isUnlock &&
                                                    DataHandler.Instance.Data.Guns[3].isUnlock &&
                                                    DataHandler.Instance.Data.Guns[4].isUnlock &&
                                                    DataHandler.Instance.Data.chapters[0].unlockLevels >= 10 &&
                                                    DataHandler.Instance.Data.chapters[1].unlockLevels >= 10 &&
                                                    DataHandler.Instance.Data.chapters[1].isUnlock)) {
            UnlockAllBtn.interactable = false;
            UnlockAllBtn.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
            removeadsbtn.interactable = false;
            removeadsbtn.transform.parent.Find("Buy").GetComponent<Button>().interactable = false;
        }
    }

    private void Start() {
        DataHandler.Instance.Data = SaveLoadManager.LoadData();

        CheckItems();

        totalEarning.text = DataHandler.Instance.Data.coins.ToString();

        // ChangeButtonSprite(false) sets the tab images only while ads are on; with ads removed
        // they keep their scene setup.
        if(!DataHandler.Instance.Data.removeAds)
            ChangeButtonSprite(false);
    }

    public void renoveads() {
        SoundManager.Instance.PlayClickSound();

        Purchaser.Instance.buy(gameObject, 0);
    }

    public void unlockbikes() {
        SoundManager.Instance.PlayClickSound();

        Purchaser.Instance.buy(gameObject, 1);
    }

    public void unlockguns() {
        SoundManager.Instance.PlayClickSound();
        Purchaser.Instance.buy(gameObject, 2);
    }

    public void unlocklevels() {
        SoundManager.Instance.PlayClickSound();

        Purchaser.Instance.buy(gameObject, 3);
    }

    /// <summary>
    /// One button sells two products in turn: index 11 (phgc_chapters) opens the second chapter,
    /// and after that index 10 (phgc_levels2) unlocks its levels.
    /// </summary>
    public void unlockChapters() {
        if(DataHandler.Instance.Data.chapters[1].isUnlock)
            Purchaser.Instance.buy(gameObject, 10);
        else
            Purchaser.Instance.buy(gameObject, 11);
    }

    public void btnBuyCoins1() {
        SoundManager.Instance.PlayClickSound();

        Purchaser.Instance.buy(gameObject, 4);
    }

    public void btnBuyCoins2() {
        SoundManager.Instance.PlayClickSound();

        Purchaser.Instance.buy(gameObject, 5);
    }

    public void btnBuyCoins3() {
        SoundManager.Instance.PlayClickSound();

        Purchaser.Instance.buy(gameObject, 6);
    }

    public void btnBuyCoins4() {
        SoundManager.Instance.PlayClickSound();

        Purchaser.Instance.buy(gameObject, 7);
    }

    public void unlockall() {
        SoundManager.Instance.PlayClickSound();

        Purchaser.Instance.buy(gameObject, 8);
    }

    public void btnBack() {
        SoundManager.Instance.PlayClickSound();

        // Returns to build-index scene 1, the same scene SplashHandler loads.
        Application.LoadLevel(1);
    }

    /// <summary>
    /// Reloads saved data first so changes from other scenes are kept, then each case sets its
    /// unlocks and saves. The coin packs add 1000, 1500, 2000 or 2500; for example, 300 coins plus
    /// phgc_buycoinstwo gives 1800. An unknown id changes nothing, but the buttons and coin text
    /// are still refreshed.
    /// </summary>
    public void PurchaseSuccessfully(string id) {
        DataHandler.Instance.Data = SaveLoadManager.LoadData();

        switch(id) {
            case "phgc_removeads":
                DataHandler.Instance.Data.removeAds = true;
                ConsoliAds.Instance.HideBanner();

                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
            case "phgc_bikes":
                DataHandler.Instance.Data.Bikes[1].isUnlock = true;
                DataHandler.Instance.Data.Bikes[2].isUnlock = true;

                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
            case "phgc_guns":
                DataHandler.Instance.Data.Guns[1].isUnlock = true;
                DataHandler.Instance.Data.Guns[2].isUnlock = true;
                DataHandler.Instance.Data.Guns[3].isUnlock = true;
                DataHandler.Instance.Data.Guns[4].isUnlock = true;
                DataHandler.Instance.Data.Guns[5].isUnlock = true;

                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
            case "phgc_levels":
                // Sets the first chapter's unlocked level count to 10, the threshold CheckItems
                // tests.
                DataHandler.Instance.Data.chapters[0].unlockLevels = 10;
                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
            case "phgc_buycoinsone":
                DataHandler.Instance.Data.coins += 1000;

                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
            case "phgc_buycoinstwo":
                DataHandler.Instance.Data.coins += 1500;

                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
            case "phgc_buycoinsthree":
                DataHandler.Instance.Data.coins += 2000;

                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
            case "phgc_buycoinsfour":
                DataHandler.Instance.Data.coins += 2500;

                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
            case "phgc_levels2":
                DataHandler.Instance.Data.chapters[1].unlockLevels = 10;
                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
            case "phgc_chapters":
                DataHandler.Instance.Data.chapters[1].isUnlock = true;

                SaveLoadManager.SaveDate(DataHandler.Instance.Data);

                break;
            // Grants everything the other non-consumable packs give, plus character 1 and the
            // unlockGame flag that CheckItems tests first.
            case "phgc_buygame":
                DataHandler.Instance.Data.removeAds = true;
                ConsoliAds.Instance.HideBanner();
                DataHandler.Instance.Data.Bikes[1].isUnlock = true;
                DataHandler.Instance.Data.Bikes[2].isUnlock = true;
                DataHandler.Instance.Data.character[1].isUnlock = true;

                DataHandler.Instance.Data.chapters[0].unlockLevels = 10;
                DataHandler.Instance.Data.chapters[1].unlockLevels = 10;

                DataHandler.Instance.Data.Guns[1].isUnlock = true;
                DataHandler.Instance.Data.Guns[2].isUnlock = true;
                DataHandler.Instance.Data.Guns[3].isUnlock = true;
                DataHandler.Instance.Data.Guns[4].isUnlock = true;
                DataHandler.Instance.Data.Guns[5].isUnlock = true;

                DataHandler.Instance.Data.chapters[1].isUnlock = true;

                DataHandler.Instance.Data.unlockGame = true;

                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
        }

        CheckItems();

        totalEarning.text = DataHandler.Instance.Data.coins.ToString();
    }
}
