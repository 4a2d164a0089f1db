// The host's part for the tests, as the Unity player would do it: the first scene's objects kept
// across scenes, a screen's objects built with the fields its scene sets, and all shared state
// (singletons, PlayerPrefs, the save file, the stand-ins' records) reset between tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable {
    private readonly List<GameObject> created = new List<GameObject>();
    protected readonly GameManager Game;
    protected readonly SoundManager Sound;

    protected GameTest() {
        Reset();
        Game = Add<GameManager>("GameManager");
        Sound = Add<SoundManager>("SoundManager");
        Sound.clickSound = Sound.gameObject.AddComponent<AudioSource>();
        Sound.MyaudioSource = Sound.gameObject.AddComponent<AudioSource>();
        Sound.MM = new AudioClip();
        Sound.GP = new AudioClip();
        Run(Add<Purchaser>("Purchaser"), "Awake", "Start");
        Run(Game, "Awake");
        Run(Sound, "Awake");
    }

    public void Dispose() {
        foreach(var go in created) UnityEngine.Object.Destroy(go);
        Reset();
    }

    private static void Reset() {
        PlayerPrefs.DeleteAll();
        Directory.Delete(Application.persistentDataPath, true);
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.OpenedURL = null;
        Application.QuitRequested = false;
        Input.HeldKeys.Clear();
        ConsoliAds.Instance = new ConsoliAds();
        AdsUtility.IsBigBannerShown = false;
        UnityPurchasing.ApprovePurchases = false;
        MainMenuHandler.isadshow = true;
        foreach(var field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(Purchaser).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    protected GameObject New(string name, bool active = true) {
        var go = new GameObject(name);
        go.SetActive(active);
        created.Add(go);
        return go;
    }

    protected T Add<T>(string name) where T : Component, new() { return New(name).AddComponent<T>(); }

    // A screen's handler as its scene sets it: every unset GameObject field an inactive object of its
    // own, every UI field a component on one, every asset field an asset; with a count, its arrays
    // that many of each, and int arrays (prices) 0, 100, 200 and so on.
    protected T Screen<T>(int count = 0) where T : MonoBehaviour { return (T) Screen(typeof(T), count); }

    protected MonoBehaviour Screen(Type screen, int count = 0) {
        var handler = (MonoBehaviour) AddComponent(New(screen.Name), screen);
        foreach(var field in screen.GetFields()) {
            if(field.IsStatic || field.GetValue(handler) != null) continue;
            if(!field.FieldType.IsArray) {
                field.SetValue(handler, Make(field.FieldType, field.Name, 0));
            } else if(count > 0) {
                var type = field.FieldType.GetElementType();
                var items = Array.CreateInstance(type, count);
                for(var i = 0; i < count; i++) items.SetValue(Make(type, field.Name + i, i), i);
                field.SetValue(handler, items);
            }
        }

        return handler;
    }

    private object Make(Type type, string name, int index) {
        if(type == typeof(GameObject)) return New(name, false);
        if(type.Namespace == "UnityEngine.UI") return AddComponent(New(name), type);
        if(typeof(UnityEngine.Object).IsAssignableFrom(type)) return Activator.CreateInstance(type);
        return type == typeof(int) ? 100 * index : null;
    }

    private static object AddComponent(GameObject go, Type type) {
        return typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
    }

    protected static void Run(Component component, params string[] messages) {
        foreach(var message in messages) component.gameObject.SendMessage(message);
    }

    protected static void Change(Action<PlayerData> change) {
        var data = SaveLoadManager.LoadData();
        change(data);
        SaveLoadManager.SaveDate(data);
    }

    protected static int ActiveScene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
}
