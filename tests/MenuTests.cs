/*
 * Drives the main menu, rate-us prompt and sound handler through their Unity messages and button
 * methods, then checks the save file, PlayerPrefs, ad calls, opened URLs and the active scene.
 * Visit builds a new menu screen and runs Awake, Start and Update in that order, and the tests
 * treat each call as one turn of the UnlockAllDialogues counter. Purchases go through only where a
 * test sets UnityPurchasing.ApprovePurchases first; otherwise they stay declined. The base class
 * resets all shared state before and after each test.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests : GameTest {
    /// <summary>
    /// Runs the same three messages a scene load would send; calling it again builds a second menu
    /// rather than reusing the first, which is why repeated calls advance the turn counter.
    /// </summary>
    private MainMenuHandler Visit() {
        var menu = Screen<MainMenuHandler>();
        Run(menu, "Awake", "Start", "Update");
        return menu;
    }

    [Fact]
    public void MainMenuCountsTheTurnAndShowsAdsEveryOtherVisit() {
        Change(d => d.coins = 70);
        // Clearing the clip lets the test tell visits apart: the first visit must leave it null,
        // and only the second sets the menu music.
        Sound.MyaudioSource.clip = null;
        var first = Visit();

        Assert.Null(Sound.MyaudioSource.clip);
        Assert.False(Game.isFirsttime);
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockAllDialogues"));
        // On turn 1 the banner shows and interstitial 0 is requested; the assertions below expect
        // ads on odd turns and none on even ones.
        Assert.True(ConsoliAds.Instance.IsBannerShown);
        Assert.Equal(0, ConsoliAds.Instance.LastInterstitial);
        Assert.True(first.Reward.activeSelf);
        Assert.True(first.UnlockDialogue.activeSelf);
        Assert.Equal("70", first.txtCoins.text);

        // A fresh ads record keeps the second visit's calls apart from the first's; without it the
        // banner flag from visit one would still read true.
        ConsoliAds.Instance = new ConsoliAds();
        Visit();
        Assert.Same(Sound.MM, Sound.MyaudioSource.clip);
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockAllDialogues"));
        Assert.False(ConsoliAds.Instance.IsBannerShown);
        Assert.Equal(-1, ConsoliAds.Instance.LastInterstitial);

        // Turn 3 is odd again; the record isn't replaced here, so a true banner flag still proves
        // this visit asked for it.
        Visit();
        Assert.Equal(3, PlayerPrefs.GetInt("UnlockAllDialogues"));
        Assert.True(ConsoliAds.Instance.IsBannerShown);
    }

    [Fact]
    public void MainMenuWithEverythingOwnedShowsNoAdsRewardOrUnlockDialogue() {
        // Removed ads, both extra bikes, the second character, chapter two, guns 1 to 4 and ten
        // levels in both chapters; gun 5 stays locked, yet the unlock dialogue is expected hidden.
        Change(d => {
            d.removeAds = true;
            d.Bikes[1].isUnlock = d.Bikes[2].isUnlock = d.character[1].isUnlock = d.chapters[1].isUnlock = true;
            for(var i = 1; i < 5; i++) d.Guns[i].isUnlock = true;
            d.chapters[0].unlockLevels = d.chapters[1].unlockLevels = 10;
        });
        // A stored reward value of 1 keeps the Reward object hidden, where the first test with no
        // value sees it shown.
        PlayerPrefs.SetInt("reward", 1);
        var menu = Visit();

        Assert.False(ConsoliAds.Instance.IsBannerShown);
        Assert.Equal(-1, ConsoliAds.Instance.LastInterstitial);
        Assert.False(menu.Reward.activeSelf);
        Assert.False(menu.UnlockDialogue.activeSelf);
    }

    [Fact]
    public void MainMenuButtons() {
        var menu = Visit();

        // Play loads build index 2 and the shop index 7; the asserts depend on that scene order.
        menu.PlayBtn();
        Assert.Equal(2, ActiveScene);
        menu.btnShop();
        Assert.Equal(7, ActiveScene);
        menu.Exit();
        Assert.True(Application.QuitRequested);
        // OpenedURL is cleared before each link so a URL left by the previous link can't make the
        // check pass.
        foreach(Action link in new Action[] { menu.MoreFunBtn, menu.RateUs, menu.PrivacyPolicy, menu.OnShowLeaderBoard }) {
            Application.OpenedURL = null;
            link();
            Assert.StartsWith("http", Application.OpenedURL);
        }

        // Escape does nothing on the Linux platform Reset sets; the exit dialog opens only once
        // the platform is Android.
        Input.HeldKeys.Add(KeyCode.Escape);
        Run(menu, "Update");
        Assert.False(menu.ExitDialog.activeSelf);
        Application.platform = RuntimePlatform.Android;
        Run(menu, "Update");
        Assert.True(menu.ExitDialog.activeSelf);
    }

    [Fact]
    public void RemoveAdsFromTheMainMenu() {
        // With approval on, the buy completes inside RemoveAdsUp, so the saved flag can be read on
        // the next line.
        UnityPurchasing.ApprovePurchases = true;
        var menu = Visit();
        menu.RemoveAdsDailog.SetActive(true);

        menu.RemoveAdsUp();

        Assert.True(SaveLoadManager.LoadData().removeAds);
        Assert.False(menu.RemoveAdsDailog.activeSelf);
        Assert.False(ConsoliAds.Instance.IsBannerShown);
    }

    [Fact]
    public void UnlockTheWholeGameFromTheMainMenu() {
        UnityPurchasing.ApprovePurchases = true;
        var menu = Visit();

        menu.UnlockallGame();

        var saved = SaveLoadManager.LoadData();
        Assert.True(saved.removeAds && saved.unlockGame);
        Assert.All(saved.Bikes, b => Assert.True(b.isUnlock));
        Assert.All(saved.character, c => Assert.True(c.isUnlock));
        Assert.All(saved.Guns, g => Assert.True(g.isUnlock));
        Assert.All(saved.chapters, c => Assert.True(c.isUnlock && c.unlockLevels == 10));
        Assert.False(menu.UnlockDialogue.activeSelf);
    }

    [Fact]
    public void DeclinedPurchaseChangesNothing() {
        var menu = Visit();

        // ApprovePurchases is still false from Reset, so the purchase is declined and neither the
        // save nor the dialog changes.
        menu.unlockall();

        Assert.False(SaveLoadManager.LoadData().unlockGame);
        Assert.True(menu.UnlockDialogue.activeSelf);
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, "Not supported")]
    [InlineData(RuntimePlatform.IPhonePlayer, "RestorePurchases continuing")]
    public void RestorePurchasesOnlyOnApplePlatforms(RuntimePlatform platform, string said) {
        Application.platform = platform;
        var menu = Visit();
        // Console output is captured to see which branch RestorePurchases took; the writer is
        // restored in finally so a throwing call can't leave later tests writing into this buffer.
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try {
            menu.RestorePurchases();
        } finally {
            Console.SetOut(console);
        }

        Assert.Contains(said, output.ToString());
    }

    [Fact]
    public void RewardedVideoGivesAnAdFreeSession() {
        var menu = Visit();
        menu.RemoveAdsDailog.SetActive(true);

        menu.WatchRewardedVideoForAdFreeSetion();

        Assert.True(Game.isAdsStop);
        Assert.False(menu.RemoveAdsDailog.activeSelf);
        // A fresh ads record followed by a bike screen Start shows the ad-free session carrying
        // over: no interstitial is requested there.
        ConsoliAds.Instance = new ConsoliAds();
        Run(Screen<BikeSelectionHandler>(3), "Start");
        Assert.Equal(-1, ConsoliAds.Instance.LastInterstitial);
    }

    [Theory]
    [InlineData(null, 3)]
    [InlineData("no", 6)]
    [InlineData("yes", 10)]
    public void RateUsShowsOnTheVisitTheLastAnswerSets(string answer, int visit) {
        // With no answer the prompt first shows on visit 3; answering no moves it to visit 6 and
        // yes to visit 10, and every Start before that must keep it hidden.
        var rateUs = Screen<RateUsHandler>();
        if(answer != null) rateUs.eventHandler(answer);

        for(var i = 1; i < visit; i++) {
            Run(rateUs, "Start");
            Assert.False(rateUs.RateUsDilog.activeSelf);
        }

        Run(rateUs, "Start");
        Assert.True(rateUs.RateUsDilog.activeSelf);
    }

    [Fact]
    public void RateUsAnswers() {
        var rateUs = Screen<RateUsHandler>();

        rateUs.eventHandler("yes");
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", Application.OpenedURL);

        rateUs.eventHandler("no");
        Assert.StartsWith("mailto:", Application.OpenedURL);
        // The feedback mail link must be escaped: no raw spaces, and the subject encoded with %20
        // and %3A.
        Assert.DoesNotContain(" ", Application.OpenedURL);
        Assert.Contains("subject=Feedback%20%3A", Application.OpenedURL);

        rateUs.eventHandler("later");
        Assert.Equal(RateUsHandler.RATING_RESPONSE_LATER, PlayerPrefs.GetInt(RateUsHandler.PREF_RATING_RESPONSE));
    }

    [Fact]
    public void SoundPlaysMenuMusicGameplayMusicAndTheClick() {
        // The constructor's Sound Awake has already started the menu music, so nothing else is run
        // before these checks.
        Assert.Same(Sound.MM, Sound.MyaudioSource.clip);
        Assert.True(Sound.MyaudioSource.isPlaying);

        Sound.GPBgSound();
        Assert.Same(Sound.GP, Sound.MyaudioSource.clip);

        Sound.PlayClickSound();
        Assert.True(Sound.clickSound.isPlaying);
    }
}
