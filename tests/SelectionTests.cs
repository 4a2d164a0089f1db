/*
 * Exercises the level screen and the bike, character and gun screens, which share their browse,
 * buy, select and buy-all methods. The three item screens go through one set of theories driven by
 * the Screens table, reaching their fields by name through reflection because the handler types
 * differ. Each item screen is built with arrays as long as the saved item list, so its int prices
 * come out 0, 100, 200 and so on, and item 1 costs 100 coins.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class SelectionTests : GameTest {
    /// <summary>
    /// Screen fills no lists, so ten level buttons are added here before Awake; Mode2Btn starts off
    /// so a test can see whether loading or a purchase turns it on.
    /// </summary>
    private LevelsHandler Levels() {
        var levels = Screen<LevelsHandler>();
        for(var i = 0; i < 10; i++) levels.LevelButtons.Add(Add<Button>("Level" + (i + 1)));
        levels.Mode2Btn.interactable = false;
        Run(levels, "Awake", "Start");
        return levels;
    }

    /// <summary>
    /// Row one: simple mode, turn 1, locked, so 3 of 10 levels open and the dialogue shows; row
    /// two: chapter two, turn 2, unlocked, so all 10 open and no dialogue.
    /// </summary>
    [Theory]
    [InlineData(true, 1, true, 3)]
    [InlineData(false, 2, false, 10)]
    public void LevelSelectionLocksLevelsAndShowsTheDialogueOnTurnOne(bool simple, int turn, bool locked, int open) {
        // Only the chosen mode's chapter gets 3 levels; the other keeps its starting 1.
        Change(d => d.chapters[simple ? 0 : 1].unlockLevels = 3);
        PlayerPrefs.SetInt("UnlockAllDialogues", turn);
        var levels = Levels();
        levels.Locked = locked;

        levels.ModeSelection(simple);

        Assert.Equal(simple, Game.isSimpleMode);
        Assert.Equal(open, levels.LevelButtons.Count(b => b.interactable));
        // The last open button sits at open - 1, e.g. index 2 when 3 levels are open.
        Assert.True(levels.LevelButtons[open - 1].interactable);
        Assert.Equal(turn == 1, levels.unlockLevelsDialogue.activeSelf);
        Assert.False(levels.Mode2Btn.interactable);
        Assert.Equal(0, ConsoliAds.Instance.LastInterstitial);
    }

    [Fact]
    public void LevelSelectionButtons() {
        var levels = Levels();

        levels.PlayLevel(4);
        Run(levels, "Update");
        Assert.Equal(4, Game.CurrentLevel);
        Assert.Equal(3, ActiveScene);
        // After PlayLevel, Update fills the loading bar to 1 and scene 3 is loaded with level 4
        // chosen.
        Assert.Equal(1, levels.FillBar.value);

        levels.BackBtn();
        Assert.Equal(2, ActiveScene);
        levels.GameQuit();
        Assert.True(Application.QuitRequested);

        // On Android, Escape goes back to scene 1, not to scene 2 like the Back button.
        Application.platform = RuntimePlatform.Android;
        Input.HeldKeys.Add(KeyCode.Escape);
        Run(levels, "Update");
        Assert.Equal(1, ActiveScene);
    }

    [Fact]
    public void BuyingChapterTwoAndLevelsOnTheLevelScreen() {
        UnityPurchasing.ApprovePurchases = true;
        var levels = Levels();

        levels.btnUnlockChapters();
        Assert.True(levels.Mode2Btn.interactable);
        // A second, fresh level screen also has Mode2Btn on, so the chapter purchase was saved
        // rather than only applied to this screen.
        Assert.True(Levels().Mode2Btn.interactable);

        foreach(var simple in new[] { true, false }) {
            levels.ModeSelection(simple);
            // The dialogue is reopened for each mode so its closing can be checked for both
            // chapters.
            levels.unlockLevelsDialogue.SetActive(true);
            levels.btnUnlockLevels();
            Assert.Equal(10, SaveLoadManager.LoadData().chapters[simple ? 0 : 1].unlockLevels);
            Assert.False(levels.unlockLevelsDialogue.activeSelf);
        }
    }

    // The bike, character and gun screens share their buttons; each row names what differs.
    public static readonly TheoryData<Type, string, int, string> Screens = new TheoryData<Type, string, int, string> {
        { typeof(BikeSelectionHandler), "Bikes", 2, "btnBuyAllBikes" },
        { typeof(CharacterSelectionHandler), "character", 3, "btnBuyAllBikes" },
        { typeof(GunSelectionHandler), "Guns", 4, "btnBuyAllCharacter" }
    };

    /// <summary>
    /// Reads the saved item array through the PlayerData field named in the kind column.
    /// </summary>
    private static ItemData[] Owned(PlayerData data, string kind) {
        return (ItemData[]) typeof(PlayerData).GetField(kind).GetValue(data);
    }

    private MonoBehaviour Selection(Type type, string kind) {
        var screen = Screen(type, Owned(SaveLoadManager.LoadData(), kind).Length);
        Run(screen, "Start");
        return screen;
    }

    private static T Field<T>(MonoBehaviour screen, string name) { return (T) screen.GetType().GetField(name).GetValue(screen); }

    /// <summary>
    /// Index of the visible item in the first GameObject array not named specs; -1 when none is
    /// active.
    /// </summary>
    private static int Shown(MonoBehaviour screen) {
        var items = screen.GetType().GetFields().First(f => f.FieldType == typeof(GameObject[]) && f.Name != "specs");
        return Array.FindIndex((GameObject[]) items.GetValue(screen), item => item.activeSelf);
    }

    [Theory]
    [MemberData(nameof(Screens))]
    public void BrowsingWrapsAroundShowingLockAndPrice(Type type, string kind, int turn, string buyAll) {
        var screen = Selection(type, kind);
        Assert.Equal(0, Shown(screen));

        // Left from item 0 wraps to the last, locked item, so price and buy button show; Right
        // wraps back to item 0, owned from the start, which shows Select instead.
        Run(screen, "LeftFun");
        Assert.Equal(Owned(SaveLoadManager.LoadData(), kind).Length - 1, Shown(screen));
        Assert.True(Field<Image>(screen, "price").enabled);
        Assert.True(Field<GameObject>(screen, "buyButton").activeSelf);

        Run(screen, "RightFun");
        Assert.Equal(0, Shown(screen));
        Assert.False(Field<Image>(screen, "price").enabled);
        Assert.True(Field<GameObject>(screen, "btnSelect").activeSelf);
    }

    [Theory]
    [MemberData(nameof(Screens))]
    public void BuyingWithCoins(Type type, string kind, int turn, string buyAll) {
        // With 50 coins, item 1 at 100 can't be bought and lessCoins shows; at 150 the buy
        // succeeds and leaves 50.
        Change(d => d.coins = 50);
        var screen = Selection(type, kind);
        Run(screen, "RightFun", "BuyButton");

        Assert.True(Field<GameObject>(screen, "lessCoins").activeSelf);
        Assert.False(Owned(SaveLoadManager.LoadData(), kind)[1].isUnlock);

        Change(d => d.coins = 150);
        Run(screen, "BuyButton");
        var saved = SaveLoadManager.LoadData();
        Assert.True(Owned(saved, kind)[1].isUnlock);
        Assert.Equal(50, saved.coins);
        Assert.True(Field<GameObject>(screen, "itemPurechesed").activeSelf);
        Assert.True(Field<GameObject>(screen, "btnSelect").activeSelf);
    }

    [Theory]
    [MemberData(nameof(Screens))]
    public void SelectingAndGoingBack(Type type, string kind, int turn, string buyAll) {
        var screen = Selection(type, kind);
        Run(screen, "RightFun", "SelectVehicle");

        // Select loads two scenes past the screen's own index, e.g. 2 to 4 for bikes, and Back
        // returns to that index. With item 1 shown, the chosen bike or character is 2; the gun row
        // compares 2 with itself.
        Assert.Equal(turn + 2, ActiveScene);
        Assert.Equal(2, kind == "Bikes" ? Game.CurrentBike : kind == "character" ? Game.CurrentChracter : 2);
        // Only the gun screen is expected to show Loading on select.
        Assert.Equal(kind == "Guns", Field<GameObject>(screen, "Loading").activeSelf);

        Run(screen, "BackButton");
        Assert.Equal(turn, ActiveScene);
    }

    [Theory]
    [MemberData(nameof(Screens))]
    public void BuyAllDialogueOnItsTurnAndBuyingAll(Type type, string kind, int turn, string buyAll) {
        // One below the screen's turn the buy-all button shows without its dialogue; at the turn
        // Start opens it, the gun screen sets the counter back to 1, and the others leave it.
        PlayerPrefs.SetInt("UnlockAllDialogues", turn - 1);
        var screen = Selection(type, kind);
        // The dialogue is found by its Dialogue suffix and its button by the same name without it,
        // since each screen names them differently.
        var dialogueName = screen.GetType().GetFields().First(f => f.Name.EndsWith("Dialogue")).Name;
        var dialogue = Field<GameObject>(screen, dialogueName);
        var buyAllButton = Field<GameObject>(screen, dialogueName.Replace("Dialogue", ""));
        Assert.True(buyAllButton.activeSelf);
        Assert.False(dialogue.activeSelf);

        PlayerPrefs.SetInt("UnlockAllDialogues", turn);
        Run(screen, "Start");
        Assert.True(dialogue.activeSelf);
        Assert.Equal(kind == "Guns" ? 1 : turn, PlayerPrefs.GetInt("UnlockAllDialogues"));

        UnityPurchasing.ApprovePurchases = true;
        // The buy-all method comes from the table; bikes and characters both use btnBuyAllBikes.
        Run(screen, buyAll);
        Assert.All(Owned(SaveLoadManager.LoadData(), kind), item => Assert.True(item.isUnlock));
        Assert.False(buyAllButton.activeSelf);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void GunSelectShowsAdsUnlessRemoved(bool removeAds) {
        Change(d => d.removeAds = removeAds);
        var guns = Screen<GunSelectionHandler>(6);
        Run(guns, "Start", "SelectVehicle");

        // Built with 6 guns, selecting without removed ads requests interstitial 6 and shows the
        // big banner; with ads removed, neither happens.
        Assert.Equal(removeAds ? -1 : 6, ConsoliAds.Instance.LastInterstitial);
        Assert.Equal(!removeAds, AdsUtility.IsBigBannerShown);
    }
}
