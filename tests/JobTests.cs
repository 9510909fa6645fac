/*
 * Runs each job of the example's scenes through a scripted player and checks what that player
 * prints to its shared output list. A test opens a scene, presses buttons by name, advances
 * simulated time, and then looks for exact lines or for a network-name prefix with an outcome
 * suffix. Ad fills, the quit flag, the output and the audio volume are all static, so they are
 * shared by every test. For that reason parallel runs are turned off, and the instance constructor
 * resets the fills and quit flag before each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AudienceNetwork;
using ChartboostSDK;
using StartApp;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the scenes that the example builds, read from what the stand-ins print.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Runs once before any test, so the scene's startup ad is used up here and no later test sees
    /// it unless it resets the flag itself.
    /// </summary>
    static JobTests()
    {
        // The run's first LoadsAds.Start takes the startup ad; the other tests come after it.
        Scenes.Open("Main Menu");
    }

    /// <summary>
    /// xUnit builds a new instance for every test, so this resets the shared fills and quit flag
    /// each time: every network reports no fill until a test turns one on.
    /// </summary>
    public JobTests()
    {
        InterstitialAd.fill = Chartboost.fill = StartAppWrapper.fill = AirPushAdHelper.fill = false;
        Player.quit = false;
    }

    static void Open(string scene)
    {
        // Clearing first leaves only the lines printed from this scene load onward, so a check
        // can't match output left over from an earlier test.
        Player.output.Clear();
        Scenes.Open(scene);
    }

    static void Click(params string[] buttons)
    {
        foreach (string button in buttons)
        {
            // The button name is the failure message, so a missing or unclickable button is named
            // in the report.
            Assert.True(Scenes.Click(button), button);
        }
    }

    static bool Saw(string line)
    {
        // Matches a whole line exactly, not a substring.
        return Player.output.Contains(line);
    }

    static bool Saw(string network, string outcome)
    {
        // Matches by network prefix and outcome suffix, so the placement or ad-type text between
        // them can be anything.
        return Player.output.Any(line => line.StartsWith(network) && line.EndsWith(outcome));
    }

    static bool ShowAttempt(string line)
    {
        // Counts a show call whether or not an ad was ready, so tests can check when a show was
        // tried apart from whether it worked.
        return line.EndsWith(": shown") || line.EndsWith(": no ad to show");
    }

    static float[] Sound(Func<int, double> sample, float seconds)
    {
        // Builds seconds × 44100 samples by calling sample with each index: 1f gives 44100 values
        // and 0.5f gives 22050.
        return Enumerable.Range(0, (int)(seconds * 44100)).Select(i => (float)sample(i)).ToArray();
    }

    [Fact]
    public void OpeningTheMenuLoadsTheStartAd()
    {
        // The startup path writes to standard error, so it is captured here and put back before
        // the checks run.
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        Open("Main Menu");
        Console.SetError(error);
        // Checks for a line that is exactly "start", not text that merely contains it.
        Assert.Contains("start", log.ToString().Split(Environment.NewLine));
        Assert.True(Saw("Facebook", "no fill"));
    }

    [Fact]
    public void PlayShowsAnAdThenLoadsThePlayScene()
    {
        // Only Facebook has fill, so the ad shown before the scene change must come from it.
        InterstitialAd.fill = true;
        Open("Main Menu");
        Click("btnPlay");
        Assert.True(Saw("Facebook", ": shown"));
        Assert.Equal("Play Game", Application.loadedLevelName);
    }

    [Fact]
    public void ExitQuits()
    {
        Open("Main Menu");
        Click("btnExit");
        Assert.True(Player.quit);
    }

    [Fact]
    public void MusicMutesEveryLaterScene()
    {
        Open("Main Menu");
        Click("btnMusic");
        Open("Play Game");
        Assert.Equal(0, AudioListener.volume);
        // The volume is static and outlives this test, so it is set back to full for the tests
        // that follow.
        AudioListener.volume = 1;
    }

    [Fact]
    public void RateAndPrivacyPolicyOpenTheirUrls()
    {
        Open("Main Menu");
        // Clears again so that the lines printed while the menu loaded don't count.
        Player.output.Clear();
        Click("btnRate", "btnPrivacyPolicy", "btnMoreApps");
        // Three buttons are pressed but only two lines are expected, so btnMoreApps must print no
        // Application line.
        Assert.Equal(new[]
        {
            "Application OpenURL https://play.google.com/store/apps/details?id=com.talkingturtle.turtlefriend.talk",
            "Application OpenURL http://appdeveloper.example/privacy-policy.html"
        }, Player.output.Where(line => line.StartsWith("Application")));
    }

    [Theory]
    [InlineData("btnRoll", "Cat Animator play Rolling Cat", 0.9f, "rolling_sound AudioSource play")]
    [InlineData("btnRollOnFoot", "Cat Animator play WAIT04", 0.9f, "rolling_sound AudioSource play")]
    [InlineData("btnFlipMe", "Cat Animator play Flip Me", 2f, "flipping_sound AudioSource play")]
    [InlineData("btnSleep", "Cat Animator play Sleep Cat", 0f, "snoring_sound AudioSource play")]
    [InlineData("btnLand", "Cat Animation play", 0f, null)]
    [InlineData("btnSprintSlide", "Cat Animator play Sprint Slide", 0f, null)]
    public void CatActionsPlayTheirStatesAndDelayedSteps(string button, string state, float delay, string later)
    {
        Open("Play Game");
        Click(button);
        Assert.True(Saw(state));
        if (later != null)
        {
            // Stops 0.05 s short of the delay. With 0.9 the step has not yet run at 0.85 s; it
            // only shows after the next 0.1 s, at 0.95 s. With a delay of 0 the step ran on the
            // click, so it is already seen.
            Player.Run(delay - 0.05f);
            Assert.Equal(delay == 0, Saw(later));
            Player.Run(0.1f);
            Assert.True(Saw(later));
        }
    }

    [Fact]
    public void AfterLandingTheNextPressOrTalkPlaysOnTheAnimator()
    {
        Open("Play Game");
        // The first Land press makes the following Roll press play on the Animator.
        Click("btnLand", "btnRoll");
        Assert.True(Saw("Cat Animator play Rolling Cat"));
        Click("btnLand");
        // Talking after the second Land press must also go to the Animator.
        CatAnimScript.PlaySpeaking();
        Assert.True(Saw("Cat Animator play Talk Turtle"));
    }

    [Fact]
    public void HittingTheCatGivesOuchOrDizzyParticlesThatStop()
    {
        Open("Play Game");
        bool ouch = false, dizzy = false;
        // A hit gives one of two random outcomes. The loop stops as soon as both have been seen,
        // or after 60 hits, when the last assert fails.
        for (int hit = 0; hit < 60 && !(ouch && dizzy); hit++)
        {
            Player.output.Clear();
            Click("btnHitCat");
            if (Saw("Cat Animator play DAMAGED00"))
            {
                ouch = true;
                Assert.True(Saw("ouch_sound AudioSource play"));
            }
            else
            {
                dizzy = true;
                Assert.True(Saw("Cat Animator play DAMAGED01") && Saw("dizzy_sound AudioSource play") && Saw("DizzyParticles ParticleSystem play"));
                // The particles must still be playing at 2.4 s and stopped by 2.6 s.
                Player.Run(2.4f);
                Assert.False(Saw("DizzyParticles ParticleSystem stop"));
                Player.Run(0.2f);
                Assert.True(Saw("DizzyParticles ParticleSystem stop"));
            }
        }
        Assert.True(ouch && dizzy);
    }

    [Theory]
    [InlineData("btnLibrary", "library")]
    [InlineData("btnPlaying", "playing")]
    [InlineData("btnGym", "gym")]
    public void RoomsChangeAfterTheTransition(string button, string sprite)
    {
        Open("Play Game");
        Click(button);
        Assert.True(Saw("imgFadeInFadeOut Animation play"));
        // The fade plays first, and the background only changes between 1.0 and 1.2 s.
        Player.Run(1f);
        Assert.False(Saw("Background SpriteRenderer sprite " + sprite));
        Player.Run(0.2f);
        Assert.True(Saw("Background SpriteRenderer sprite " + sprite) && Saw("MainPanel active True"));
        // The cat's rotation is reset to this exact x angle for every room.
        Assert.Equal(-0.37f, GameObject.Find("Cat").transform.eulerAngles.x);
    }

    [Fact]
    public void TheCatComesBackFromTheToiletUnlessAnotherRoomIsChosen()
    {
        Open("Play Game");
        Transform cat = GameObject.Find("Cat").transform;
        Click("btnToilet");
        Player.Run(1.2f);
        // By 1.2 s the toilet room is showing with its sound, and the main panel is hidden.
        Assert.True(Saw("Background SpriteRenderer sprite toilet") && Saw("toilet_sound AudioSource play") && Saw("MainPanel active False"));
        Assert.Equal(new Vector3(3896.5F, 1764F, -2513F), cat.position);
        // At 8.3 s in total the cat has come back on its own. This takes a second fade, and the
        // cat ends at a different position.
        Player.Run(7.1f);
        Assert.Equal(2, Player.output.Count(line => line == "imgFadeInFadeOut Animation play"));
        Assert.Equal(new Vector3(3899.5F, 1763F, -2513F), cat.position);

        Open("Play Game");
        cat = GameObject.Find("Cat").transform;
        Click("btnToilet");
        Player.Run(1.2f);
        // Choosing another room while in the toilet must stop its sound and cancel the return.
        // There are still two fades, one for each room change, and the cat ends where that room
        // puts it.
        Click("btnLibrary");
        Player.Run(8f);
        Assert.True(Saw("toilet_sound AudioSource stop"));
        Assert.Equal(2, Player.output.Count(line => line == "imgFadeInFadeOut Animation play"));
        Assert.Equal(new Vector3(3899F, 1762F, -2513F), cat.position);
    }

    [Fact]
    public void HomeGoesBackToTheMenuAfterTheTransition()
    {
        Open("Play Game");
        Click("btnHome");
        Assert.True(Saw("MainPanel active False") && Saw("imgFadeInFadeOut Animation play"));
        // The menu is loaded only after the transition, by 1.2 s.
        Player.Run(1.2f);
        Assert.Equal("Main Menu", Application.loadedLevelName);
    }

    [Fact]
    public void CatButtonsLoadAndShowAdsAtTheirPace()
    {
        InterstitialAd.fill = true;
        Open("Play Game");
        List<int> loads = new List<int>(), shows = new List<int>();
        // Each press clears the output, so a press counts only if that press itself printed a
        // Facebook load or show.
        for (int press = 1; press <= 13; press++)
        {
            Player.output.Clear();
            Click("btnSprintSlide");
            if (Saw("Facebook", ": loaded"))
            {
                loads.Add(press);
            }
            if (Saw("Facebook", ": shown"))
            {
                shows.Add(press);
            }
        }
        // The gaps between loads grow by two (2, 4, 6), while shows come every fifth press.
        Assert.Equal(new[] { 1, 3, 7, 13 }, loads);
        Assert.Equal(new[] { 1, 6, 11 }, shows);
    }

    [Fact]
    public void RoomChangesPlayTheCharacterAnimationOnceChosen()
    {
        Open("Play Game");
        // Once a character is chosen, a room change plays the cat's animation and no fade.
        Click("btnCat", "btnLibrary");
        Assert.True(Saw("Cat Animation play"));
        Assert.False(Saw("imgFadeInFadeOut Animation play"));
    }

    [Fact]
    public void FadePlaysTheFadeAnimation()
    {
        Open("Play Game");
        Click("btnFade");
        Assert.True(Saw("imgFadeInFadeOut Animation play"));
    }

    [Fact]
    public void LoudInputIsPlayedBackHigherWhileTheCatTalksAndSilenceIsNot()
    {
        Open("Play Game");
        // With no microphone input, one second of running must not turn on the record indicator.
        Player.Run(1f);
        Assert.False(Saw("RecordIndicator active True"));

        System.Random random = new System.Random(1);
        // Uniform noise in [-0.9, 0.9) for one second at 44100 Hz is loud enough to start
        // recording.
        Microphone.Feed(Sound(i => random.NextDouble() * 1.8 - 0.9, 1f), 44100);
        Player.Run(0.2f);
        Assert.True(Saw("RecordIndicator active True") && Saw("AudioMixer microVolume 10"));
        // After recording, playback runs at a higher pitch while the cat talks. The mixer volume
        // stays up until the cat goes back to idle within the next 3 s.
        Player.Run(5f);
        Assert.True(Saw("RecordIndicator active False") && Saw("Listener AudioSource play at pitch 1.6") && Saw("Cat Animator play Talk Turtle"));
        Assert.False(Saw("AudioMixer microVolume -79"));
        Player.Run(3f);
        Assert.True(Saw("AudioMixer microVolume -79") && Saw("Cat Animator play Idle Cat"));
    }

    [Fact]
    public void AToneLandsInItsOwnFrequencyBand()
    {
        Open("Play Game");
        // 1 kHz is bin 23 of the 512, in band 3 (bins 14 to 29), between the power-of-two bins.
        Microphone.Feed(Sound(i => 0.5 * Math.Sin(2 * Math.PI * 1000 * i / 44100), 0.5f), 44100);
        Player.Run(0.2f);
        // The band that holds the tone must be the strongest of all bands.
        Assert.Equal(recWithFreq._freqBands.Max(), recWithFreq._freqBands[3]);
        Assert.InRange(recWithFreq.frequency, 1f, 1.5f);
    }

    [Fact]
    public void TheFirstStartOfARunShowsAnAdOnceAfterWaitingForChartboost()
    {
        // The private static flag makes the startup ad run only once per run. It is cleared by
        // reflection here so this test can run that path again.
        FieldInfo firstAdScheduled = typeof(LoadsAds).GetField("firstAdScheduled", BindingFlags.Static | BindingFlags.NonPublic);
        firstAdScheduled.SetValue(null, false);
        Chartboost.fill = true;
        Open("Main Menu");
        Assert.True(Saw("StartApp init") && Saw("Chartboost interstitial Default: cached"));
        // With a Chartboost ad cached, nothing is tried before 4.9 s and the Chartboost show comes
        // by 5.1 s.
        Player.Run(4.9f);
        Assert.DoesNotContain(Player.output, ShowAttempt);
        Player.Run(0.2f);
        Assert.True(Saw("Chartboost interstitial Default: shown"));

        firstAdScheduled.SetValue(null, false);
        Chartboost.fill = false;
        Open("Main Menu");
        // Without Chartboost fill the wait is longer: there is no show attempt by 24.9 s and one
        // by 25.1 s.
        Player.Run(24.9f);
        Assert.DoesNotContain(Player.output, ShowAttempt);
        Player.Run(0.2f);
        Assert.Contains(Player.output, ShowAttempt);

        // The flag is set again from the run above, so a third open shows nothing, even after 26
        // s.
        Open("Main Menu");
        Player.Run(26f);
        Assert.DoesNotContain(Player.output, ShowAttempt);
    }

    [Fact]
    public void LoadAdGoesOnFromFacebookToChartboostStartAppAndAirPush()
    {
        Open("Main Menu");
        Player.output.Clear();
        Click("btnLoadAd");
        string[] chain = { "Facebook", "Chartboost", "StartApp", "AirPush" };
        // Takes the index of each network's "no fill" line. None may be missing, and the indices
        // must rise, so each network is tried only after the one before it fails.
        int[] failures = chain.Select(network => Player.output.FindIndex(line => line.StartsWith(network) && line.EndsWith(": no fill"))).ToArray();
        Assert.DoesNotContain(-1, failures);
        Assert.Equal(failures.OrderBy(index => index), failures);

        InterstitialAd.fill = Chartboost.fill = StartAppWrapper.fill = AirPushAdHelper.fill = true;
        Player.output.Clear();
        Click("btnLoadAd");
        Assert.True(Saw("Facebook", ": loaded"));
        // When Facebook fills, none of the other networks is called.
        Assert.DoesNotContain(Player.output, line => chain.Skip(1).Any(line.StartsWith));
    }

    [Fact]
    public void ShowAdPrefersFacebookThenAirPushThenChartboostThenStartApp()
    {
        InterstitialAd.fill = Chartboost.fill = StartAppWrapper.fill = AirPushAdHelper.fill = true;
        Open("Main Menu");
        // AirPush and Chartboost ads are loaded first, so each show has a ready ad from a network
        // further down the order.
        Click("loadAir", "loadChart");
        Player.output.Clear();
        Click("btnShowAd", "btnShowAd", "btnShowAd");
        Assert.Equal(new[] { "Facebook", "AirPush", "Chartboost" }, Player.output.Where(ShowAttempt).Select(line => line.Split(' ')[0]));

        Chartboost.fill = false;
        Click("loadChart");
        Player.output.Clear();
        Click("btnShowAd");
        // With Facebook and AirPush already used and Chartboost reloaded without fill, StartApp is
        // the only one left to show.
        Assert.Equal(new[] { "StartApp ad: shown" }, Player.output.Where(ShowAttempt));
    }

    [Fact]
    public void AirPushCallbacksReportThroughTheStatusText()
    {
        AirPushAdHelper.fill = true;
        Open("Main Menu");
        Player.output.Clear();
        Click("loadAir", "showAir", "showAir");
        // Substring(14) drops the "AdStatus Text " prefix. The second show finds no cached ad and
        // reports an error.
        Assert.Equal(new[]
        {
            "Load Airpush Function Called", "onAdLoading ", "onAdLoaded ", "onAdCached ",
            "Show Airpush Function Called", "onAdExpanded ", "onAdClosed ",
            "Show Airpush Function Called", "onError "
        }, Player.output.Where(line => line.StartsWith("AdStatus Text ")).Select(line => line.Substring(14)));
    }

    [Fact]
    public void AdTestButtonsLoadAndShowTheirNetwork()
    {
        InterstitialAd.fill = Chartboost.fill = StartAppWrapper.fill = AirPushAdHelper.fill = true;
        Open("Main Menu");
        foreach ((string button, string network, string outcome) in new[]
        {
            ("loadFb", "Facebook", ": loaded"), ("loadAir", "AirPush", ": cached"), ("loadChart", "Chartboost", ": cached"),
            ("loadStart", "StartApp", ": loaded"), ("showFb", "Facebook", ": shown"), ("showAir", "AirPush", ": shown"),
            ("showChart", "Chartboost", ": shown"), ("showStart", "StartApp", ": shown"),
            ("btnLoadAd", "Facebook", ": loaded"), ("btnShowAd", "Facebook", ": shown")
        })
        {
            Player.output.Clear();
            Click(button);
            // Passing the button as the message names the failing pair.
            Assert.True(Saw(network, outcome), button);
        }
    }

    [Fact]
    public void BackLeavesThePressToAStartAppAdOrQuits()
    {
        StartAppWrapper.fill = true;
        Open("Play Game");
        Player.PressKey(KeyCode.Escape);
        // Runs one frame, so the key press is handled.
        Player.Run(Time.deltaTime);
        Assert.True(Saw("StartApp ad: shown"));
        Assert.False(Player.quit);
        // The first Back press was used by the ad, so the second one quits.
        Player.PressKey(KeyCode.Escape);
        Player.Run(Time.deltaTime);
        Assert.True(Player.quit);
    }

    [Fact]
    public void LoadAdWritesALoadsExceptionToItsText()
    {
        Open("Play Game");
        GameObject camera = GameObject.Find("Main Camera");
        // The StartApp failure asks "Main Camera" for AirPush, which is gone.
        camera.name = "Camera";
        // The failure chain throws here, and the text field must start with the exception's type
        // name.
        camera.GetComponent<LoadsAds>().LoadAd(PlacementTypes.mid);
        Assert.StartsWith("System.NullReferenceException", camera.GetComponent<LoadsAds>().text.text);
    }
}
