/*
 * Checks the game scripts end to end on the stub engine, each test starting from a fresh device
 * built from the Scenes build list. The constructor resets the engine and the ad counters; a test
 * then calls the scripts' public methods, runs frames with Wait and reads back active objects,
 * texts, prefs, audio play counts and ad counts. Level sets the level prefs and loads GamePlay
 * before handing back its InGameUIManager.
 */
using DigitalRuby.SoundManagerNamespace;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// One class: the tests share the engine's static state, so they run one at a time.
public class JobTests
{
    /// <summary>
    /// The panels of both menu scripts; Active(Screens) lists those showing, to check that exactly
    /// the expected one is.
    /// </summary>
    static readonly string[] Screens = { "TitlePanel", "SettingPanel", "StorePanel", "ThemeMode", "CityMode", "JungleMode", "PlayerSelection", "Loading" };
    /// <summary>
    /// Read through Instance each time, so they follow the current scene's copy after a load.
    /// </summary>
    static MainMenuHandler Menu => MainMenuHandler.Instance;
    static PlayerManager Player => PlayerManager.Instance;

    public JobTests()
    {
        // Engine.Start leaves these ad counters alone, so each test resets them here.
        AdmobHandler.Instance = new AdmobHandler();
        Advertisement.shown.Clear();
        Engine.Start(Scenes.List);
    }

    static void Wait(float seconds = 0)
    {
        // At least one frame runs: Wait() runs one, Wait(1) 60 and Wait(23) 1380. Frames are 1/60
        // s of real time, but the engine clock counts scaled time, so while timeScale is 0 no
        // timer falls due.
        for (int i = 0; i == 0 || i < seconds * 60; i++)
        {
            Engine.Frame(1 / 60f);
        }
    }

    /// <summary>
    /// Engine.objects holds inactive objects too, so hidden screens are found; Active throws if a
    /// name is absent.
    /// </summary>
    static GameObject Get(string name) => Engine.objects.Find(o => o.name == name);
    /// <summary>
    /// Sounds and music are searched together on the surviving AudioManager.
    /// </summary>
    static AudioSource Audio(string name) => AudioManager.Instance.Sounds.Concat(AudioManager.Instance.Musics).First(s => s.name == name);
    static string[] Active(params string[] names) => names.Where(n => Get(n).activeSelf).ToArray();
    static int Videos(string placement) => Advertisement.shown.GetValueOrDefault(placement);

    /// <summary>
    /// The single Wait runs the frame that builds GamePlay and starts its scripts, which read these
    /// prefs.
    /// </summary>
    static InGameUIManager Level(int level = 1, int unlocked = 1)
    {
        PlayerPrefs.SetInt("CurrentLevel", level);
        PlayerPrefs.SetInt("TotalUnlockLevels", unlocked);
        PlayerPrefs.SetInt("TargetValue", 10);
        Application.LoadLevel("GamePlay");
        Wait();
        return InGameUIManager.Instance;
    }

    [Fact]
    public void MenuStart()
    {
        Assert.Equal(new[] { "TitlePanel" }, Active(Screens));
        Assert.Equal((true, "1000", "SoundOff"), (Audio("Music1").isPlaying, Menu.TotalCoins.text, Menu.SoundBtn.sprite.name));
        Wait(0.1f);
        Assert.True(AdmobHandler.Instance.bannerShown);
        Wait(23);
        Assert.Equal((3, 2), (Audio("AirPlane").plays, Audio("Helicopter").plays));
    }

    [Fact]
    public void CoinsShowAndAreGivenOnTheFirstLaunchOnly()
    {
        PlayerPrefs.SetInt("TotalCoins", 5);
        Application.LoadLevel("MainMenu");
        Wait();
        Assert.Equal("5", Menu.TotalCoins.text);
        PlayerPrefs.SetInt("TotalCoins", 2500);
        Menu.UpdateCoins();
        Assert.Equal("2500", Menu.TotalCoins.text);
    }

    [Fact]
    public void NoAdsWhenRemoveAdsIsSet()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
        Application.LoadLevel("MainMenu");
        Wait(1);
        // A timer at 0 loses the level, which shows an interstitial in LossHappensOnce; here
        // RemoveAds must stop it.
        Level().TimeValue = 0;
        Wait();
        Assert.Equal((false, 0), (AdmobHandler.Instance.bannerShown, Videos("video")));
    }

    [Fact]
    public void OnButtonDownLeavesOneScreen()
    {
        Get("UIManager").GetComponent<UIManager>().OnButtonDown(Get("CityMode"));
        Assert.Equal(new[] { "CityMode" }, Active(Screens));
    }

    [Fact]
    public void MenuPanels()
    {
        Menu.CallSettingPanel();
        Assert.Equal(new[] { "SettingPanel" }, Active(Screens));
        Menu.CallStorePanel();
        Menu.CallTitlePanel();
        Assert.Equal(new[] { "TitlePanel" }, Active(Screens));
        Assert.Equal(3, Audio("Button_Click").plays);
    }

    [Fact]
    public void SoundToggle()
    {
        Menu.SoundOnOff();
        Wait();
        Assert.Equal((1f, 1f, "SoundOn"), (SoundManager.SoundVolume, Audio("Music1").volume, Menu.SoundBtn.sprite.name));
        Menu.SoundOnOff();
        Wait();
        Assert.Equal((0f, 0f, "SoundOff"), (SoundManager.SoundVolume, Audio("Music1").volume, Menu.SoundBtn.sprite.name));
    }

    [Fact]
    public void Links()
    {
        Menu.MoreGames();
        Assert.Contains("/dev?", Application.openedURL);
        Get("UIManager").GetComponent<UIManager>().OnRateUsPress();
        Assert.Equal("", Application.openedURL);
        Level().RateUsPress();
        Assert.Equal(10, PlayerPrefs.GetInt("Count"));
        Assert.Contains("/details?", Application.openedURL);
    }

    [Fact]
    public void StartGame()
    {
        Menu.StartGame();
        Wait();
        // Build index 1 is GorillaSelection.
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void LevelStart()
    {
        Assert.Equal(10, Level(2).TargetsValue);
        Assert.Equal(new[] { "Level2" }, Active("Level1", "Level2", "Level3"));
        Assert.Equal((false, true, 1), (Audio("Music1").isPlaying, Audio("Ingame").isPlaying, Audio("Gorilla1").plays));
    }

    [Fact]
    public void TimerAndTarget()
    {
        InGameUIManager level = Level();
        level.TargetAchived = 3;
        Wait(1);
        Assert.Equal(("1:59", "3 / 10"), (level.TimerTex.text, level.TargetTex.text));
        foreach (var (time, text) in new[] { (120f, "2:00"), (59.7f, "1:00"), (0f, "0:00") })
        {
            // The added timeScale/60 is one frame's scaled step, which the Wait below counts down,
            // leaving time on the timer when the text is read; the test expects 59.7 seconds to
            // show as "1:00".
            level.TimeValue = time + Time.timeScale / 60;
            Wait();
            Assert.Equal(text, level.TimerTex.text);
        }
    }

    [Fact]
    public void TimeOffer()
    {
        InGameUIManager level = Level();
        level.TimeValue = 5;
        Wait(1);
        // timeScale 0 is the pause while the offer shows.
        Assert.Equal((true, 0f), (level.TimePower.activeSelf, Time.timeScale));
        level.WatchVideoTimer();
        // The stub's video finishes at once, so the reward and the closing of the offer happen
        // inside this call.
        Assert.Equal((false, 1f, 1), (level.TimePower.activeSelf, Time.timeScale, Videos("rewardedVideo")));
        Assert.InRange(level.TimeValue, 34.9f, 35);
    }

    [Fact]
    public void HealthOfferAndNoOtherOffer()
    {
        InGameUIManager level = Level();
        Player.gorillaPower = 15;
        Wait();
        Assert.Equal((true, 0f), (level.HealthPower.activeSelf, Time.timeScale));
        level.WatchVideoForHealth();
        Assert.Equal((false, 1f, 100f), (level.HealthPower.activeSelf, Time.timeScale, Player.gorillaPower));
        level.TimeValue = 5;
        Wait();
        // Once the health offer was taken, low time brings no second offer.
        Assert.Equal((false, 1f), (level.TimePower.activeSelf, Time.timeScale));
    }

    [Fact]
    public void LossHappensOnce()
    {
        InGameUIManager level = Level();
        level.TimeValue = 0;
        Wait();
        Assert.Equal((true, 0f), (level.LooseScreen.activeSelf, Time.timeScale));
        // Restoring timeScale lets the clock run on, to show that a further second replays neither
        // the loss sound nor the video.
        Time.timeScale = 1;
        Wait(1);
        Assert.Equal((1, 1), (Audio("levelFailed").plays, Videos("video")));
    }

    [Fact]
    public void Win()
    {
        InGameUIManager level = Level();
        level.TargetAchived = 10;
        Wait();
        Assert.Equal(new[] { 2000, 1, 1, 2 }, new[] { "TotalCoins", "Count", "DiscountCount", "TotalUnlockLevels" }.Select(PlayerPrefs.GetInt));
        Assert.Equal(new[] { "dummyButtons", "DummyJoystick" }, Active("Attack1", "Attack2", "dummyButtons", "DummyJoystick"));
        Assert.True(level.isWin && level.isRoaring && Player.isAttack && Player.animator.triggers.Contains("isWin"));
        float time = level.TimeValue;
        // Once timeScale is 0.3, each frame adds only 0.3 of 1/60 s to the engine clock.
        Wait(1.1f);
        Assert.Equal(("Target Completed", 0.3f, false, 1), (level.TargetTex.text, Time.timeScale, Audio("Ingame").isPlaying, Audio("Win").plays));
        Assert.Equal(new[] { "isSpecialOn" }, Player.CameraTR.GetComponent<Animator>().triggers);
        Assert.InRange(level.TimeValue, time + 3, time + 4);
        Wait(7);
        Assert.Equal((2, false), (Audio("Gorilla2").plays, level.WinScreen.activeSelf));
        Wait(3.5f);
        // Coins are still 2000, so the win reward is not given twice.
        Assert.Equal((true, 0f, 1, 2000), (level.WinScreen.activeSelf, Time.timeScale, Videos("video"), PlayerPrefs.GetInt("TotalCoins")));
    }

    [Fact]
    public void ReplayingAnEarlierLevelUnlocksNothing()
    {
        // Level 1 won with 3 levels unlocked must leave TotalUnlockLevels at 3.
        Level(1, 3).TargetAchived = 10;
        Wait();
        Assert.Equal(3, PlayerPrefs.GetInt("TotalUnlockLevels"));
    }

    [Fact]
    public void Pause()
    {
        InGameUIManager level = Level();
        level.PausePress();
        Assert.Equal((true, 0f, 1), (level.PauseScreen.activeSelf, Time.timeScale, AdmobHandler.Instance.interstitialsRequested));
        level.ResumePress();
        Assert.Equal((false, 1f), (level.PauseScreen.activeSelf, Time.timeScale));
    }

    [Fact]
    public void LeaveTheLevelAndFindTheNewScene()
    {
        // Kept to check that the same AudioManager survives both loads below.
        AudioManager audio = AudioManager.Instance;
        InGameUIManager level = Level();
        level.PausePress();
        level.RetryPress();
        Wait();
        Assert.Equal((2, 1f), (Application.loadedLevel, Time.timeScale));
        // The reload destroyed the old copy, so this holds only if Instance now returns the new
        // scene's copy, which the bool conversion shows is alive.
        Assert.True(InGameUIManager.Instance != level && InGameUIManager.Instance && Player);
        InGameUIManager.Instance.HomePress();
        Wait();
        Assert.Equal((0, audio, false, true), (Application.loadedLevel, AudioManager.Instance, Audio("Ingame").isPlaying, Audio("Music1").isPlaying));
        // NextLevel from a level loads build index 1.
        Level().NextLevel();
        Wait();
        Assert.Equal(1, Application.loadedLevel);
    }
}
