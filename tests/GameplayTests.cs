/*
 * Runs the gameplay scene's scripts on the stub engine. Each test sets the chosen level, bike,
 * mode or saved data, builds the objects, and sends Awake, Start and Update as the player would.
 * It then checks the objects' state and the data saved through SaveLoadManager. Tests that drive
 * the chase or the bike exit send LevelManager its Awake first, which sets LevelManager.Instance.
 * Gameplay builds the shared scene with each level object and the level complete dialogue hidden,
 * so that whatever LevelManager turns on can be seen.
 */
using UnityEngine;
using Xunit;

public class GameplayTests : GameTest {
    // The gameplay scene: three levels, three bikes and the level complete dialogue.
    private LevelManager Gameplay() {
        var manager = Screen<LevelManager>(3);
        for(var i = 0; i < 3; i++) manager.Levels[i] = new Level_Data { LevelObject = New("level" + i, false) };
        // Hidden at first, so that OnLevelCheck showing it can be checked.
        manager.Dialogues = new Game_Dialogues { LevelComplete = New("LevelComplete", false) };
        return manager;
    }

    // A vehicle that the chase holds and releases.
    private GameObject Vehicle(string name) {
        var vehicle = New(name);
        vehicle.AddComponent<Rigidbody>();
        vehicle.AddComponent<RCC_CarControllerV3>();
        vehicle.AddComponent<RCC_AICarController>();
        return vehicle;
    }

    /// <summary>
    /// True only when the body is kinematic and both controllers are off.
    /// </summary>
    private static bool Held(GameObject vehicle) {
        return vehicle.GetComponent<Rigidbody>().isKinematic && !vehicle.GetComponent<RCC_CarControllerV3>().enabled &&
               !vehicle.GetComponent<RCC_AICarController>().enabled;
    }

    [Fact]
    public void LevelStartsWithTheChosenLevelBikeAndBiker() {
        // The choices are 1-based: level 2, bike 3 and character 2 must show Levels[1], Bikes[2]
        // and Biker[1].
        Game.CurrentLevel = 2;
        Game.CurrentBike = 3;
        Game.CurrentChracter = 2;
        var manager = Gameplay();
        var biker = Screen<SetBiker>(2);
        foreach(var rider in biker.Biker) rider.AddComponent<Animator>();
        Run(manager, "Awake", "Start");
        Run(biker, "Start");

        Assert.True(biker.Biker[1].activeSelf);
        Assert.False(biker.Biker[0].activeSelf);
        Assert.Same(biker.BikerAvatar[1], biker.Biker[1].GetComponent<Animator>().avatar);

        Assert.Same(manager, LevelManager.Instance);
        Assert.True(manager.Levels[1].LevelObject.activeSelf);
        Assert.False(manager.Levels[0].LevelObject.activeSelf);
        Assert.Same(manager.Bikes[2], manager.CurrentBike);
        Assert.True(manager.CurrentBike.activeSelf);
        // GPBgSound must leave the gameplay clip on the background source.
        Assert.Same(Sound.GP, Sound.MyaudioSource.clip);
        Assert.True(Game.isgamestart);
    }

    /// <summary>
    /// For the last row, level 10 gives Math.Min(11, 10) = 10, which is not above the 10 already
    /// open, so it stays. For the replay row, level 2 gives 3, below the 5 open, so 5 stays.
    /// </summary>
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
        // The other mode's chapter must still hold 1, so only the chosen chapter changes.
        Assert.Equal(1, saved.chapters[simple ? 1 : 0].unlockLevels);
        Assert.True(manager.Dialogues.LevelComplete.activeSelf);
    }

    [Fact]
    public void CarChaseShowsEachCarInTurnThenCompletesTheLevelOnce() {
        Game.isSimpleMode = true;
        Game.CurrentLevel = 1;
        var manager = Gameplay();
        manager.Instruction = new[] { "first", "second" };
        Run(manager, "Awake");
        var chase = Screen<LevelsScript>();
        chase.cars = new carsset[4];
        // Four hidden cars needing 1 to 4 objectives; car i's count is i + 1.
        for(var i = 0; i < 4; i++) chase.cars[i] = new carsset { car = New("car" + i, false), carobjectives = i + 1 };
        Add<UnityEngine.UI.Text>("InstructionText").transform.parent = chase.CarLevelInstruction.transform;
        Run(chase, "Start");
        Assert.True(chase.cars[0].car.activeSelf);
        Assert.Equal(1, Game.CarObjectives);

        // Each Update after the count reaches 0 swaps in the next car and sets the count from it.
        // The instruction texts come round again after the two given, so car 3 shows "first".
        foreach(var (car, text) in new[] { (1, "first"), (2, "second"), (3, "first") }) {
            Game.CarObjectives = 0;
            Run(chase, "Update");
            Assert.True(chase.cars[car].car.activeSelf);
            Assert.False(chase.cars[car - 1].car.activeSelf);
            Assert.Equal(car + 1, Game.CarObjectives);
            Assert.Equal(text, chase.CarLevelInstruction.GetComponentInChildren<UnityEngine.UI.Text>().text);
        }

        // Clearing the last car completes level 1 in simple mode, so chapter 0 opens level 2.
        Game.CarObjectives = 0;
        Run(chase, "Update");
        Assert.True(manager.Dialogues.LevelComplete.activeSelf);
        Assert.Equal(2, SaveLoadManager.LoadData().chapters[0].unlockLevels);

        // A further Update must not show the dialogue again: the level completes once.
        manager.Dialogues.LevelComplete.SetActive(false);
        Run(chase, "Update");
        Assert.False(manager.Dialogues.LevelComplete.activeSelf);
    }

    [Fact]
    public void BusIsHeldUntilTheGameStarts() {
        Run(Gameplay(), "Awake");
        var chase = Screen<LevelsScript>();
        chase.isBusLevel = true;
        chase.Bus = Vehicle("Bus");
        chase.cars = new[] { new carsset { car = New("car", false), carobjectives = 1 } };
        // Before isgamestart is set, Update keeps the bus held.
        Run(chase, "Start", "Update");
        Assert.True(Held(chase.Bus));

        Game.isgamestart = true;
        Run(chase, "Update");
        Assert.False(chase.Bus.GetComponent<Rigidbody>().isKinematic);
        Assert.True(chase.Bus.GetComponent<RCC_CarControllerV3>().enabled && chase.Bus.GetComponent<RCC_AICarController>().enabled);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void VehicleStopsNearItsTarget(bool helicopter) {
        var stop = Screen<StopCar>();
        stop.Player = Vehicle("Chaser");
        stop.IsCar = !helicopter;
        stop.isHelicopter = helicopter;
        stop.target = New("Target");
        // From the chaser at the origin, the target is 30 away, too far to stop.
        stop.target.transform.position = new Vector3(30, 0, 0);
        Run(stop, "Update");
        Assert.False(stop.Player.GetComponent<Rigidbody>().isKinematic);

        // Now the target is 10 away, so the chaser stops. A helicopter also turns to face it: (6,
        // 0, 8) / 10 gives forward (0.6, 0, 0.8), while a car keeps the default (0, 0, 1).
        stop.target.transform.position = new Vector3(6, 0, 8);
        Run(stop, "Update");
        Assert.True(Held(stop.Player));
        Assert.Equal(helicopter, stop.flush.activeSelf);
        Assert.Equal(helicopter ? new Vector3(0.6f, 0, 0.8f) : new Vector3(0, 0, 1), stop.Player.transform.forward);

        // Re-enabling the AI after the stop must stick: the stop happens once.
        stop.Player.GetComponent<RCC_AICarController>().enabled = true;
        Run(stop, "Update");
        Assert.True(stop.Player.GetComponent<RCC_AICarController>().enabled);
    }

    /// <summary>
    /// With saved ammo, gun 1's 50 fills a 30 clip and leaves 20 in reserve. Gun 2's 20 fits in the
    /// clip, so it loads 20 and keeps the prefab's reserve of 7. Unlimited ammo gives a full clip
    /// and 1000 in reserve to both. Gun 3 is locked and stays empty with 7, and the hands are never
    /// armed.
    /// </summary>
    [Theory]
    [InlineData(false, 20, 20, 7)]
    [InlineData(true, 30, 1000, 1000)]
    public void GunsGetTheirSavedOrUnlimitedAmmo(bool unlimited, int secondLoaded, int firstReserve, int secondReserve) {
        Change(d => {
            d.isUnlimitedAmmo = unlimited;
            d.Guns[0].Ammo = 50;
            d.Guns[1].isUnlock = true;
            d.Guns[1].Ammo = 20;
        });
        var weapons = Add<PlayerWeapons>("Player");
        weapons.weaponOrder = new[] { New("hands"), New("gun1"), New("gun2"), New("gun3") };
        foreach(var weapon in weapons.weaponOrder) {
            var behaviour = weapon.AddComponent<WeaponBehavior>();
            behaviour.bulletsPerClip = 30;
            behaviour.ammo = 7;
        }

        Run(Add<SetGuns>("SetGuns"), "Awake");

        var guns = System.Array.ConvertAll(weapons.weaponOrder, w => w.GetComponent<WeaponBehavior>());
        Assert.Equal((true, 30, firstReserve), (guns[1].haveWeapon, guns[1].bulletsLeft, guns[1].ammo));
        Assert.Equal((true, secondLoaded, secondReserve), (guns[2].haveWeapon, guns[2].bulletsLeft, guns[2].ammo));
        Assert.Equal((false, 0, 7), (guns[3].haveWeapon, guns[3].bulletsLeft, guns[3].ammo));
        Assert.False(guns[0].haveWeapon);
    }

    [Fact]
    public void HealthBarFollowsHealthAndThePlayerDiesAtZero() {
        var health = Add<HealthText>("HealthText");
        health.healthGui = 40;
        var player = Screen<SetPlayerHealth>();
        Run(player, "Start", "Update");
        // healthGui 40 fills the bar to 0.4, so 100 health is full.
        Assert.Equal(0.4f, player.healthbar.fillAmount);
        Assert.False(player.Isdead);

        health.healthGui = 0;
        Run(player, "Update");
        Assert.True(player.Isdead);
    }

    [Fact]
    public void BikeExitStopsTheBikeAndShowsThePlayerAtIt() {
        Game.CurrentLevel = 1;
        Game.CurrentBike = 2;
        var manager = Gameplay();
        foreach(var bike in manager.Bikes) bike.AddComponent<Rigidbody>();
        var drop = manager.Bikes[1].AddComponent<BikeDrop>();
        drop.Player = New("OnFoot", false);
        // Bike 2 is Bikes[1]; its position must be copied to the on-foot player.
        manager.Bikes[1].transform.position = new Vector3(5, 0, 2);
        Run(manager, "Awake", "Start");

        Add<SetBike>("ExitButton").Bikeexit();

        Assert.True(manager.Bikes[1].GetComponent<Rigidbody>().isKinematic);
        Assert.True(drop.Player.activeSelf);
        Assert.Equal(new Vector3(5, 0, 2), drop.Player.transform.position);
    }
}
