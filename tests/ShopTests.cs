/*
 * Checks the store screen: coin text, tab sprites, coin packs and each unlock purchase, with
 * ApprovePurchases set so buys complete. Shop gives every purchase button a parent that also holds
 * a Buy button, and Open counts a purchase as available only when both buttons are interactable,
 * so disabling either one shows up.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest {
    /// <summary>
    /// Screen(2) gives each sprite array two entries, 0 and 1, which the tab test compares;
    /// chapterButton gets an Image because its sprite swap is read from it.
    /// </summary>
    private StoreHandler Shop() {
        var shop = Screen<StoreHandler>(2);
        foreach(var button in new[] { shop.UnlockAllBtn, shop.gunsButton, shop.bikesbtn, shop.levelsbutton, shop.removeadsbtn, shop.chapterButton }) {
            button.transform.parent = New(button.name).transform;
            Add<Button>("Buy").transform.parent = button.transform.parent;
        }

        shop.chapterButton.gameObject.AddComponent<Image>();
        Run(shop, "Start");
        return shop;
    }

    private static bool Open(Button button) {
        // Find looks for a direct child named Buy under the shared parent built in Shop.
        return button.interactable && button.transform.parent.Find("Buy").GetComponent<Button>().interactable;
    }

    [Fact]
    public void ShopShowsCoinsTabsAndGoesBack() {
        Change(d => d.coins = 30);
        var shop = Shop();

        Assert.Equal("30", shop.totalEarning.text);
        Assert.Same(shop.inappsbuttonSprite[0], shop.InappsButton.sprite);
        // Switching to the coins tab swaps both sprites: coins to entry 0, in-app to entry 1.
        shop.ChangeButtonSprite(true);
        Assert.Same(shop.coinsbuttonSprite[0], shop.CoinsButton.sprite);
        Assert.Same(shop.inappsbuttonSprite[1], shop.InappsButton.sprite);

        shop.btnBack();
        Assert.Equal(1, ActiveScene);
    }

    [Theory]
    [InlineData("btnBuyCoins1", 1000)]
    [InlineData("btnBuyCoins2", 1500)]
    [InlineData("btnBuyCoins3", 2000)]
    [InlineData("btnBuyCoins4", 2500)]
    public void CoinPacksAddCoins(string button, int coins) {
        UnityPurchasing.ApprovePurchases = true;
        var shop = Shop();

        Run(shop, button);

        Assert.Equal(coins, SaveLoadManager.LoadData().coins);
        Assert.Equal(coins.ToString(), shop.totalEarning.text);
    }

    [Fact]
    public void EachUnlockIsAppliedAndItsButtonDisabled() {
        UnityPurchasing.ApprovePurchases = true;
        var shop = Shop();

        shop.unlockbikes();
        Assert.True(SaveLoadManager.LoadData().Bikes[2].isUnlock);
        Assert.False(Open(shop.bikesbtn));
        // Buying bikes must not close other purchases, e.g. guns stay open.
        Assert.True(Open(shop.gunsButton));

        shop.unlockguns();
        Assert.True(SaveLoadManager.LoadData().Guns[5].isUnlock);
        Assert.False(Open(shop.gunsButton));

        shop.unlocklevels();
        Assert.Equal(10, SaveLoadManager.LoadData().chapters[0].unlockLevels);
        Assert.False(Open(shop.levelsbutton));

        shop.renoveads();
        Assert.True(SaveLoadManager.LoadData().removeAds);
        Assert.False(Open(shop.removeadsbtn));

        // The first chapter buy unlocks chapter two and swaps the sprite but leaves the button
        // open; the second unlocks its ten levels and closes it, while UnlockAll stays open.
        shop.unlockChapters();
        Assert.True(SaveLoadManager.LoadData().chapters[1].isUnlock);
        Assert.Same(shop.levelsunlock2, shop.chapterButton.GetComponent<Image>().sprite);
        Assert.True(Open(shop.chapterButton));

        shop.unlockChapters();
        Assert.Equal(10, SaveLoadManager.LoadData().chapters[1].unlockLevels);
        Assert.False(Open(shop.chapterButton));
        Assert.True(Open(shop.UnlockAllBtn));
    }

    [Fact]
    public void BuyingTheWholeGameDisablesEveryButton() {
        UnityPurchasing.ApprovePurchases = true;
        var shop = Shop();

        shop.unlockall();

        var saved = SaveLoadManager.LoadData();
        Assert.True(saved.unlockGame && saved.removeAds && saved.character[1].isUnlock && saved.chapters[1].isUnlock);
        foreach(var button in new[] { shop.UnlockAllBtn, shop.gunsButton, shop.bikesbtn, shop.levelsbutton, shop.removeadsbtn, shop.chapterButton })
            Assert.False(Open(button));
    }
}
