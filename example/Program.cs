// Plays the Unity player's part on the engine stand-in: builds the two scenes of src/ out of its real
// scripts, runs frames and feeds them clicks, the back key and microphone input, one command a line
// on standard input. Blank sprites stand in for the missing art.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using AudienceNetwork;
using ChartboostSDK;
using StartApp;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    static readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>();

    /// <summary>
    /// Loads the scene as the player does at the end of a frame, then runs the frame of its Starts.
    /// </summary>
    public static void Open(string scene)
    {
        Player.scenes["Main Menu"] = MainMenu;
        Player.scenes["Play Game"] = PlayGame;
        Application.LoadLevel(scene);
        Player.Run(2 * Time.deltaTime);
    }

    /// <summary>
    /// Runs one frame in which the button is selected and its handler called, as a Unity button does.
    /// </summary>
    public static bool Click(string name)
    {
        if (!buttons.TryGetValue(name, out Action onClick))
        {
            return false;
        }
        Player.Run(Time.deltaTime, () =>
        {
            EventSystem.current.SetSelectedGameObject(GameObject.Find(name));
            onClick();
        });
        return true;
    }

    static void MainMenu()
    {
        Common();
        MainMenuScript menu = new GameObject("Menu").AddComponent<MainMenuScript>();
        Monotization ads = new GameObject("Ads").AddComponent<Monotization>();
        foreach (string name in new[] { "btnPlay", "btnExit", "btnMoreApps", "btnMusic", "btnRate", "btnPrivacyPolicy" })
        {
            Button(name, menu.ButtonClick);
        }
        foreach (string key in new[] { "loadFb", "loadAir", "loadChart", "loadStart" })
        {
            Button(key, () => ads.LoadAdButtons(key));
        }
        foreach (string key in new[] { "showFb", "showAir", "showChart", "showStart" })
        {
            Button(key, () => ads.ShowAdButton(key));
        }
        Button("btnLoadAd", ads._LoadAds);
        Button("btnShowAd", ads._ShowAds);
        Announce();
    }

    static void PlayGame()
    {
        Common();
        GameObject fade = new GameObject("imgFadeInFadeOut");
        Image image = fade.AddComponent<Image>();
        fade.AddComponent<Animation>();
        ImageFade imageFade = fade.AddComponent<ImageFade>();
        imageFade.img = image;

        GameObject cat = new GameObject("Cat");
        cat.AddComponent<Animator>();
        cat.AddComponent<Animation>();
        CatAnimScript catAnim = cat.AddComponent<CatAnimScript>();
        catAnim.spriteArray = new[] { new Sprite { name = "playing" }, new Sprite { name = "library" }, new Sprite { name = "toilet" }, new Sprite { name = "gym" } };
        catAnim.particleSystem = new GameObject("DizzyParticles").AddComponent<ParticleSystem>();
        catAnim.mainBackground = new GameObject("Background").AddComponent<SpriteRenderer>();
        catAnim.mainPanel = new GameObject("MainPanel");
        foreach (string name in new[] { "ouch_sound", "dizzy_sound", "snoring_sound", "toilet_sound", "rolling_sound", "flipping_sound" })
        {
            new GameObject(name).AddComponent<AudioSource>();
        }

        GameObject listener = new GameObject("Listener");
        listener.AddComponent<AudioSource>();
        recWithFreq talkBack = listener.AddComponent<recWithFreq>();
        talkBack.audioMixer = new AudioMixer();
        talkBack.recordBtn = new GameObject("RecordIndicator");

        foreach (string name in new[] { "btnRoll", "btnSleep", "btnHitCat", "btnRollOnFoot", "btnLand", "btnFlipMe", "btnSprintSlide", "btnLibrary", "btnToilet", "btnPlaying", "btnGym", "btnHome" })
        {
            Button(name, catAnim.PlayCatAnimation);
        }
        Button("btnFade", imageFade.OnButtonClick);
        Button("btnCat", () => catAnim.GetCharacterAnimation(cat));
        Announce();
    }

    /// <summary>
    /// What both scenes hold: the camera that carries the ads and the back key, and the EventSystem.
    /// </summary>
    static void Common()
    {
        buttons.Clear();
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<LoadsAds>().text = new GameObject("AdStatus").AddComponent<Text>();
        camera.AddComponent<StartAppBackPlugin>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    static void Button(string name, Action onClick)
    {
        new GameObject(name);
        buttons[name] = onClick;
    }

    static void Announce()
    {
        Console.WriteLine("== " + Application.loadedLevelName + ": " + string.Join(" ", buttons.Keys));
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        bool fill = Array.IndexOf(args, "--fill") >= 0;
        InterstitialAd.fill = Chartboost.fill = StartAppWrapper.fill = AirPushAdHelper.fill = fill;
        Scenes.Open("Main Menu");
        string line;
        while (!Player.quit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            if (words[0] == "wait")
            {
                Player.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            }
            else if (words[0] == "back")
            {
                Player.PressKey(KeyCode.Escape);
                Player.Run(Time.deltaTime);
            }
            else if (words[0] == "mic")
            {
                FeedWav(words[1]);
            }
            else if (words[0] != "" && !Scenes.Click(words[0]))
            {
                Console.WriteLine("no such button or command: " + words[0]);
            }
        }
    }

    /// <summary>
    /// Feeds the first channel of a 16-bit PCM WAV file to the microphone.
    /// </summary>
    static void FeedWav(string path)
    {
        byte[] wav = File.ReadAllBytes(path);
        int channels = BitConverter.ToInt16(wav, 22);
        int frequency = BitConverter.ToInt32(wav, 24);
        int at = 12;
        while (wav[at] != 'd' || wav[at + 1] != 'a' || wav[at + 2] != 't' || wav[at + 3] != 'a')
        {
            at += 8 + BitConverter.ToInt32(wav, at + 4);
        }
        float[] samples = new float[Math.Min(BitConverter.ToInt32(wav, at + 4), wav.Length - at - 8) / 2 / channels];
        for (int i = 0; i < samples.Length; i++)
        {
            samples[i] = BitConverter.ToInt16(wav, at + 8 + i * 2 * channels) / 32768f;
        }
        Microphone.Feed(samples, frequency);
    }
}
