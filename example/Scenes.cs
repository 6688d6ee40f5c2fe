// The build list, with each scene built as the editor would have wired it. Art is a blank placeholder.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The array index is the build index that LoadLevel and loadedLevel use: MainMenu 0,
    /// GorillaSelection 1, which builds nothing, and GamePlay 2.
    /// </summary>
    public static readonly (string name, Action build)[] List = { ("MainMenu", MainMenu), ("GorillaSelection", () => { }), ("GamePlay", GamePlay) };

    /// <summary>
    /// The GameObject constructor adds the object to Engine.objects, so it belongs to the scene
    /// until the next load destroys it.
    /// </summary>
    static GameObject New(string name, bool active = true)
    {
        GameObject o = new GameObject(name);
        o.SetActive(active);
        return o;
    }

    // A script on an object of its own, with a new object for each GameObject field named; a name
    // that ends in '-' starts inactive.
    static T Add<T>(string name, params string[] fields) where T : Component, new()
    {
        // The object is active, so AddComponent runs the script's Awake here, before the loop
        // below sets its fields; only Start, which runs later in the frame that builds the scene,
        // sees them.
        T script = New(name).AddComponent<T>();
        foreach (string field in fields)
        {
            // Each name must match a public field of T: "StorePanel-" puts a new inactive object
            // named StorePanel into the field StorePanel.
            typeof(T).GetField(field.TrimEnd('-')).SetValue(script, New(field.TrimEnd('-'), !field.EndsWith('-')));
        }
        return script;
    }

    static void MainMenu()
    {
        MainMenuHandler menu = Add<MainMenuHandler>("MainMenuHandler", "TitlePanel", "SettingPanel", "StorePanel-");
        menu.TitlePanel.AddComponent<MenuAnimator>();
        menu.SoundOn = new Sprite { name = "SoundOn" };
        menu.SoundOff = new Sprite { name = "SoundOff" };
        menu.SoundBtn = New("SoundBtn").AddComponent<Image>();
        menu.TotalCoins = New("TotalCoins").AddComponent<Text>();
        // The menu's three panels are handed to UIManager too, so both scripts switch the same
        // objects.
        UIManager ui = Add<UIManager>("UIManager", "ThemeMode", "CityMode", "JungleMode", "PlayerSelection", "Loading");
        ui.MainMenu = menu.TitlePanel;
        ui.Settings = menu.SettingPanel;
        ui.Store = menu.StorePanel;
        AudioManager audio = Add<AudioManager>("AudioManager");
        // All sources share the AudioManager's object and are told apart by name, which PlaySound
        // and PlayMusic look up.
        audio.Sounds = Sources(audio.gameObject, "AirPlane", "Helicopter", "Button_Click", "Gorilla1", "Gorilla2", "levelFailed", "Win");
        audio.Musics = Sources(audio.gameObject, "Music1", "Music2", "Ingame");
        Add<UnityAdsManager>("UnityAdsManager");
    }

    static AudioSource[] Sources(GameObject owner, params string[] names) => names.Select(name =>
    {
        AudioSource source = owner.AddComponent<AudioSource>();
        source.name = name;
        return source;
    }).ToArray();

    static void GamePlay()
    {
        InGameUIManager game = Add<InGameUIManager>("InGameUIManager", "PauseScreen-", "PlayAreaScreen", "WinScreen-", "LooseScreen-", "RateScreen-", "TimePower-", "HealthPower-", "TutManager");
        game.TargetTex = New("TargetTex").AddComponent<Text>();
        game.TimerTex = New("TimerTex").AddComponent<Text>();
        // All three level objects start inactive.
        game.levelManager = new[] { New("Level1", false), New("Level2", false), New("Level3", false) };
        PlayerManager player = Add<PlayerManager>("Player", "Attack1", "Attack2", "dummyButtons-", "DummyJoystick-", "CameraTR-");
        player.animator = player.gameObject.AddComponent<Animator>();
        player.CameraTR.AddComponent<Animator>();
        // Each scene builds its own UnityAdsManager, because the menu's copy is not kept and the
        // load destroys it.
        Add<UnityAdsManager>("UnityAdsManager");
    }
}
