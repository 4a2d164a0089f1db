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
        Change(d => d.coins = 500);
        var bikes = Screen<BikeSelectionHandler>();
        bikes.guns = new[] { New("bike1"), New("bike2"), New("bike3") };
        bikes.specs = new[] { New("spec1"), New("spec2"), New("spec3") };
        bikes.pricesSprite = new[] { new Sprite(), new Sprite(), new Sprite() };
        bikes.prices = new[] { 0, 300, 600 };
        Run(bikes, "Start");
        bikes.RightFun();
        bikes.BuyButton();

        var characters = Screen<CharacterSelectionHandler>();
        characters.character = new[] { New("rider1"), New("rider2") };
        characters.specs = new[] { New("spec1"), New("spec2") };
        characters.pricesSprite = new[] { new Sprite(), new Sprite() };
        characters.prices = new[] { 0, 400 };
        Run(characters, "Start");

        Assert.Equal("200", characters.totalEarning.text);
        Assert.True(DataHandler.Instance.Data.Bikes[1].isUnlock);
    }
}
