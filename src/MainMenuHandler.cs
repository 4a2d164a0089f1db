/*
 * Drives the main menu. On Start it restarts the menu music (except on the first visit of a
 * session), counts visits in PlayerPrefs, reloads saved data, shows ads on every other visit
 * unless ads were removed, and decides whether the reward and unlock-all dialogs appear. Purchase
 * buttons pass this GameObject to Purchaser, so Purchaser can call PurchaseSuccessfully here when
 * the store completes a purchase; that method updates and saves the shared DataHandler data.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuHandler : MonoBehaviour {
    /// <summary>
    /// Static, so it survives scene reloads; Start flips it on each visit, so with ads enabled the
    /// banner and interstitial show on the first, third, fifth visit and so on.
    /// </summary>
    public static bool isadshow = true;

    [Header("UI Panels")]
    public GameObject ExitDialog;

    private bool ifScene;
    public GameObject Reward;

    private string sceneName = "BusSelection";
    public Text txtCoins;

    public GameObject UnlockDialogue, RemoveAdsDailog, watchVideoBtn;

    private void Awake() {}

    /// <summary>
    /// The first Start in a session only clears isFirsttime and leaves the music that
    /// SoundManager.Awake started; later visits call MMBgSound again, which restarts the clip.
    /// </summary>
    private void Start() {
        if (!GameManager.Instance.isFirsttime)
            SoundManager.Instance.MMBgSound();
        else
            GameManager.Instance.isFirsttime = false;

        // Counts menu visits across launches: the first visit ever stores 1, and each later visit
        // adds 1.
        if (!PlayerPrefs.HasKey("UnlockAllDialogues")) {
            PlayerPrefs.SetInt("UnlockAllDialogues",
                1);

            Debug.LogError("Unlock alla-------------------->>>>>>>>>>");
        } else {
            PlayerPrefs.SetInt("UnlockAllDialogues",
                PlayerPrefs.GetInt("UnlockAllDialogues",
                    1) + 1);
        }

        Application.targetFrameRate = 60;

        Time.timeScale = 1;
        AudioListener.pause = false;

        // Reloads from storage each time the menu opens, so values changed in other scenes show
        // up; Update reads coins from this copy every frame.
        DataHandler.Instance.Data = SaveLoadManager.LoadData();

        if (!DataHandler.Instance.Data.removeAds) {
            if (isadshow) {
                ConsoliAds.Instance.ShowBanner(0);
                ConsoliAds.Instance.ShowInterstitial(0);
                AdsUtility.hideBigBanner();
                isadshow = false;
            } else {
                isadshow = true;
            }
        }

        // A missing reward key reads as 0, so the reward panel shows until something stores a
        // non-zero value.
        if (PlayerPrefs.GetInt("reward") == 0) {
            Reward.SetActive(true);
        } else {
            Reward.SetActive(false);
        }

        showUnlockDialogue();
    }

    private void Update() {
        txtCoins.text = DataHandler.Instance.Data.coins.ToString();
        if (Application.platform == RuntimePlatform.Android) {
            // GetKey is true on every frame the key is held, so the exit dialog keeps being
            // activated while Escape stays down.
            if (Input.GetKey(KeyCode.Escape)) {
                ExitDialog.SetActive(true);
            }
        }
    }

    public void WatchRewardedVideoForAdFreeSetion() {
        SoundManager.Instance.PlayClickSound();
        // RewardedVideoComplete runs as the completion callback; it hides the remove-ads dialog
        // and sets isAdsStop on GameManager, which is not written to the save data here.
        ConsoliAds.Instance.ShowRewardedVideo(0, RewardedVideoComplete);
    }

    public void RewardedVideoComplete() {
        RemoveAdsDailog.SetActive(false);
        GameManager.Instance.isAdsStop = true;
    }

    public void PlayBtn() {
        SoundManager.Instance.PlayClickSound();
        SceneManager.LoadScene(2);
    }

    public void Exit() {
        SoundManager.Instance.PlayClickSound();
        Application.Quit();
    }

    public void MoreFunBtn() {
        SoundManager.Instance.PlayClickSound();
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }

    public void RateUs() {
        Application.OpenURL(
            "https://play.google.com/store/apps/details?id=com.example.police.horse.game");
    }

    public void PrivacyPolicy() {
        Application.OpenURL("https://www.studio.example/privacy-policy.html");
    }

    public void RemoveAdsUp() {
        SoundManager.Instance.PlayClickSound();
        // Index 0 in Purchaser.inapps is phgc_removeads; index 8, used by the unlock-all buttons
        // below, is phgc_buygame.
        Purchaser.Instance.buy(gameObject, 0);
    }

    public void UnlockallGame() {
        SoundManager.Instance.PlayClickSound();

        Purchaser.Instance.buy(gameObject, 8);
    }

    public void RestorePurchases() {
        SoundManager.Instance.PlayClickSound();
        Purchaser.Instance.RestorePurchases();
    }

    public void OnShowLeaderBoard() {
        Application.OpenURL("http://www.publisher.example/privacy-policy.html");
    }

    public void btnShop() {
        SoundManager.Instance.PlayClickSound();

        Application.LoadLevel(7);
    }

    /// <summary>
    /// Called by Purchaser through SendMessageUpwards with the store product id. It reloads saved
    /// data first so the unlocks land on the latest copy, then saves; ids not handled here are
    /// saved unchanged.
    /// </summary>
    public void PurchaseSuccessfully(string id) {
        DataHandler.Instance.Data = SaveLoadManager.LoadData();

        switch (id) {
            case "phgc_removeads":
                DataHandler.Instance.Data.removeAds = true;
                ConsoliAds.Instance.HideBanner();

                RemoveAdsDailog.SetActive(false);
                SaveLoadManager.SaveDate(DataHandler.Instance.Data);
                break;
            // The full-game purchase sets every unlock that showUnlockDialogue tests, so the
            // dialog is hidden right after.
            case "phgc_buygame":
                DataHandler.Instance.Data.removeAds = true;
                ConsoliAds.Instance.HideBanner();

                RemoveAdsDailog.SetActive(false);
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
                showUnlockDialogue();
                break;
        }

        SaveLoadManager.SaveDate(DataHandler.Instance.Data);
    }

    public void unlockall() {
        SoundManager.Instance.PlayClickSound();

        Purchaser.Instance.buy(gameObject, 8);
    }

    /// <summary>
    /// Hides the unlock-all dialog when the full game was bought or when every listed item was
    /// unlocked on its own; the saved data must hold Bikes 1 and 2, Guns 1 to 4, character 1 and
    /// chapters 0 and 1.
    /// </summary>
    private void showUnlockDialogue() {
        DataHandler.Instance.Data = SaveLoadManager.LoadData();

        if (DataHandler.Instance.Data.unlockGame || (DataHandler.Instance.Data.character[1].isUnlock &&
                                                     DataHandler.Instance.Data.Bikes[1].isUnlock && DataHandler
                                                         .Instance.Data.Bikes[2].isUnlock &&
                                                     DataHandler.Instance.Data.Guns[1].isUnlock &&
                                                     DataHandler.Instance.Data.Guns[2].isUnlock &&
                                                     DataHandler.Instance.Data.Guns[3].isUnlock &&
                                                     DataHandler.Instance.Data.Guns[4].isUnlock &&
                                                     DataHandler.Instance.Data.chapters[0].unlockLevels >= 10 &&
                                                     DataHandler.Instance.Data.chapters[1].unlockLevels >= 10 &&
                                                     DataHandler.Instance.Data.chapters[1].isUnlock)) {
            UnlockDialogue.SetActive(false);
        } else {
            UnlockDialogue.SetActive(true);
        }

        AdsUtility.hideBigBanner();
    }
}
