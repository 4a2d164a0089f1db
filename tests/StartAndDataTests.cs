/*
 * Checks the splash screen, the data a first run starts with and that a save made on one screen is
 * what the next screen loads.
 */
using System;
using UnityEngine;
using Xunit;

public class StartAndDataTests : GameTest {
    [Fact]
    public void SplashOpensTheMainMenu() {
        Run(Add<SplashHandler>("Splash"), "Start");

        Assert.Equal(1, ActiveScene);
    }

    [Fact]
    public void FirstRunGivesTheStartingData() {
        // Reset deleted the save folder, so this load returns starting data: first item of each
        // kind owned, one level per chapter, every gun with the first gun's ammo.
        var data = SaveLoadManager.LoadData();

        Assert.Equal(0, data.coins);
        Assert.False(data.removeAds || data.unlockGame || data.isUnlimitedAmmo);
        Assert.Equal(new[] { true, false, false }, Array.ConvertAll(data.Bikes, b => b.isUnlock));
        Assert.Equal(new[] { true, false }, Array.ConvertAll(data.character, c => c.isUnlock));
        Assert.Equal(new[] { true, false, false, false, false, false }, Array.ConvertAll(data.Guns, g => g.isUnlock));
        Assert.All(data.Guns, g => Assert.Equal(data.Guns[0].Ammo, g.Ammo));
        Assert.Equal(new[] { true, false }, Array.ConvertAll(data.chapters, c => c.isUnlock));
        Assert.All(data.chapters, c => Assert.Equal(1, c.unlockLevels));
    }

    [Fact]
    public void WhatAScreenSavesIsWhatTheNextOneLoads() {
        // 500 coins minus item 1's price of 100 leaves the 400 the character screen shows.
        Change(d => d.coins = 500);
        var bikes = Screen<BikeSelectionHandler>(3);
        Run(bikes, "Start");
        bikes.RightFun();
        bikes.BuyButton();

        var characters = Screen<CharacterSelectionHandler>(2);
        Run(characters, "Start");

        Assert.Equal("400", characters.totalEarning.text);
        Assert.True(DataHandler.Instance.Data.Bikes[1].isUnlock);
    }
}
