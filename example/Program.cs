// The host's part in one short run, standing in for the Unity player: it builds the objects of each
// scene the game asks for, starts them and presses buttons, and prints what the screens show.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program {
    static void Main() {
        // The first scene: the objects kept across scenes, and the splash.
        var gameManager = new GameObject("GameManager");
        // The GameManager is started together with the other kept objects at the end of this
        // scene, so its Awake runs before any of their Start methods.
        gameManager.AddComponent<GameManager>();
        var sound = Make<SoundManager>("SoundManager");
        // Each field gets its own AudioSource, so the click sound and the background music have
        // separate sources.
        sound.clickSound = sound.gameObject.AddComponent<AudioSource>();
        sound.MyaudioSource = sound.gameObject.AddComponent<AudioSource>();
        sound.MM = new AudioClip();
        sound.GP = new AudioClip();
        var purchaser = Make<Purchaser>("Purchaser").gameObject;
        var splash = Make<SplashHandler>("Splash").gameObject;
        // Every object gets Awake before any gets Start, as the player does for a scene. Values
        // that one object sets in Awake are then ready when another reads them in Start.
        Start(gameManager, sound.gameObject, purchaser, splash);
        Show("Splash started", null);

        // The menu's dialogues are made inactive, so Show lists only the ones the menu itself
        // turns on.
        var menu = Make<MainMenuHandler>("MainMenu");
        menu.ExitDialog = Panel("ExitDialog");
        menu.Reward = Panel("Reward");
        menu.UnlockDialogue = Panel("UnlockDialogue");
        menu.RemoveAdsDailog = Panel("RemoveAdsDailog");
        menu.watchVideoBtn = Panel("watchVideoBtn");
        menu.txtCoins = Make<Text>("txtCoins");
        Start(menu.gameObject);
        // One frame of the menu.
        menu.gameObject.SendMessage("Update");
        Show("Main menu started", menu.txtCoins, menu.ExitDialog, menu.Reward, menu.UnlockDialogue, menu.RemoveAdsDailog);

        // The stub SceneManager only records the scene asked for, so the host builds the shop's
        // objects itself next.
        menu.btnShop();
        Show("Shop pressed", menu.txtCoins);

        var shop = Make<StoreHandler>("Shop");
        shop.totalEarning = Make<Text>("totalEarning");
        shop.CoinsButton = Make<Image>("CoinsButton");
        shop.InappsButton = Make<Image>("InappsButton");
        shop.coinsbuttonSprite = new[] { new Sprite(), new Sprite() };
        shop.inappsbuttonSprite = new[] { new Sprite(), new Sprite() };
        shop.UnlockAllBtn = ShopItem("UnlockAll");
        shop.gunsButton = ShopItem("Guns");
        shop.bikesbtn = ShopItem("Bikes");
        shop.levelsbutton = ShopItem("Levels");
        shop.removeadsbtn = ShopItem("RemoveAds");
        shop.chapterButton = ShopItem("Chapters");
        shop.levelsunlock2 = new Sprite();
        Start(shop.gameObject);
        Show("Shop started", shop.totalEarning);

        // ApprovePurchases is never set here, so the stub store answers this purchase with
        // OnPurchaseFailed.
        shop.btnBuyCoins1();
        Show("First coin pack pressed (the store declines)", shop.totalEarning);
    }

    /// <summary>
    /// In the stub, SendMessage to an object whose behaviours lack the method does nothing, so
    /// objects without Awake or Start can be passed too.
    /// </summary>
    static void Start(params GameObject[] objects) {
        foreach(var go in objects) go.SendMessage("Awake");
        foreach(var go in objects) go.SendMessage("Start");
    }

    /// <summary>
    /// Each component gets its own new GameObject, named as given.
    /// </summary>
    static T Make<T>(string name) where T : Component, new() { return new GameObject(name).AddComponent<T>(); }

    static GameObject Panel(string name) {
        var panel = new GameObject(name);
        panel.SetActive(false);
        return panel;
    }

    // A shop item: its button with an image, and a "Buy" button beside it.
    static Button ShopItem(string name) {
        // For example, ShopItem("Guns") builds "Guns" with two children: "GunsButton", which has a
        // Button and an Image, and "Buy". It returns the GunsButton component.
        var item = new GameObject(name).transform;
        var button = Make<Button>(name + "Button");
        button.gameObject.AddComponent<Image>();
        button.transform.parent = item;
        Make<Button>("Buy").transform.parent = item;
        return button;
    }

    /// <summary>
    /// For example, Show("Splash started", null) prints "coins shown -, dialogues active: none".
    /// Only the names of active dialogues are listed.
    /// </summary>
    static void Show(string step, Text coins, params GameObject[] dialogues) {
        var active = dialogues.Where(d => d.activeSelf).Select(d => d.name);
        Console.WriteLine("== " + step + ": scene " + SceneManager.GetActiveScene().buildIndex +
                          ", coins shown " + (coins == null ? "-" : coins.text) +
                          ", dialogues active: " + (active.Any() ? string.Join(", ", active) : "none"));
    }
}
