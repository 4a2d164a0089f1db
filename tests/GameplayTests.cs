using UnityEngine;
using Xunit;

public class GameplayTests : GameTest {
    // The gameplay scene: three levels, three bikes and the level complete dialogue.
    private LevelManager Gameplay() {
        var manager = Screen<LevelManager>(3);
        for(var i = 0; i < 3; i++) manager.Levels[i] = new Level_Data { LevelObject = New("level" + i, false) };
        manager.Dialogues = new Game_Dialogues { LevelComplete = New("LevelComplete", false) };
        return manager;
    }

    [Fact]
    public void LevelStartsWithTheChosenLevelAndBike() {
        Game.CurrentLevel = 2;
        Game.CurrentBike = 3;
        var manager = Gameplay();
        Run(manager, "Awake", "Start");

        Assert.Same(manager, LevelManager.Instance);
        Assert.True(manager.Levels[1].LevelObject.activeSelf);
        Assert.False(manager.Levels[0].LevelObject.activeSelf);
        Assert.Same(manager.Bikes[2], manager.CurrentBike);
        Assert.True(manager.CurrentBike.activeSelf);
        Assert.Same(Sound.GP, Sound.MyaudioSource.clip);
        Assert.True(Game.isgamestart);
    }

    [Theory]
    [InlineData(true, 1, 1, 2)]   // simple mode opens the next level of chapter 0
    [InlineData(false, 3, 1, 4)]  // chase mode, chapter 1
    [InlineData(false, 10, 10, 10)] // never past 10
    [InlineData(true, 2, 5, 5)]   // replaying an earlier level lowers nothing
    public void LevelCompleteOpensTheNextLevelOfTheChosenMode(bool simple, int level, int open, int expected) {
        Change(d => d.chapters[simple ? 0 : 1].unlockLevels = open);
        Game.isSimpleMode = simple;
        Game.CurrentLevel = level;
        var manager = Gameplay();
        Run(manager, "Awake");

        manager.Objectives = 0;
        manager.OnLevelCheck();

        var saved = SaveLoadManager.LoadData();
        Assert.Equal(expected, saved.chapters[simple ? 0 : 1].unlockLevels);
        Assert.Equal(1, saved.chapters[simple ? 1 : 0].unlockLevels);
        Assert.True(manager.Dialogues.LevelComplete.activeSelf);
    }
}
