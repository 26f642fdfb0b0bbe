/*
 * Creates the GameObjects and components that the scene builders would otherwise take from a scene
 * file, one object per call. Obj is the base: Add, Rect and Group each put one component on top of
 * it, and the widget helpers build on those, giving each image a fresh 1x1 sprite named after its
 * object. Controls whose start value matters get it before their listener is added, so no setter
 * runs while a scene is being built. The last helpers make the shared objects: the Steam
 * leaderboards, the SoundManager and the AccountManager.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Helpers that both scene builders use to make the objects a scene file would hold.
public static class UI
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        // SetParent with worldPositionStays false keeps the new object at an identity local
        // position, rotation and scale under its parent. Deactivating it after parenting means
        // components added later get no Awake until the object is activated, as with the inactive
        // menus.
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    public static GameObject Rect(string name, Transform parent = null, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        // Adding a RectTransform replaces the object's plain Transform.
        go.AddComponent<RectTransform>();
        return go;
    }

    public static CanvasGroup Group(string name, Transform parent, bool active = true)
    {
        return Rect(name, parent, active).AddComponent<CanvasGroup>();
    }

    public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        TextMeshProUGUI t = Add<TextMeshProUGUI>(name, parent);
        t.text = text;
        return t;
    }

    public static TextMeshProUGUI GroupText(string name, Transform parent, string text = "")
    {
        TextMeshProUGUI t = Text(name, parent, text);
        t.gameObject.AddComponent<CanvasGroup>();
        return t;
    }

    public static Button Button(string name, Transform parent, UnityAction onClick = null)
    {
        GameObject go = Obj(name, parent);
        Image image = go.AddComponent<Image>();
        // The sprite takes the button's name. The image is also the target graphic, so the
        // button's color transitions tint it.
        image.sprite = Sprite(name);
        Button button = go.AddComponent<Button>();
        button.targetGraphic = image;
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    public static Image Image(string name, Transform parent)
    {
        Image image = Add<Image>(name, parent);
        image.sprite = Sprite(name);
        return image;
    }

    public static Slider Slider(string name, Transform parent, UnityAction<float> onValueChanged = null)
    {
        Slider slider = Add<Slider>(name, parent);
        if (onValueChanged != null) slider.onValueChanged.AddListener(onValueChanged);
        return slider;
    }

    public static Toggle Toggle(string name, Transform parent, UnityAction<bool> onValueChanged = null)
    {
        Toggle toggle = Add<Toggle>(name, parent);
        if (onValueChanged != null) toggle.onValueChanged.AddListener(onValueChanged);
        return toggle;
    }

    // An EventTrigger that calls each action on its pointer event.
    public static void Trigger(GameObject go, params (EventTriggerType type, UnityAction action)[] entries)
    {
        EventTrigger trigger = go.AddComponent<EventTrigger>();
        foreach ((EventTriggerType type, UnityAction action) in entries)
        {
            EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
            // Each pass of the foreach gets its own action variable, so every entry calls its own
            // action. The event data argument is dropped.
            entry.callback.AddListener(data => action());
            trigger.triggers.Add(entry);
        }
    }

    // A horizontal bar whose fill starts empty: inset by the bar's width.
    public static T ProgressBar<T>(string name, Transform parent, float speed, float fullDuration, string textName, string levelTextName = null) where T : ProgressBar
    {
        T bar = Rect(name, parent).AddComponent<T>();
        bar.background = Image("Background", bar.transform);
        bar.fill = Image("Fill", bar.transform);
        // An offsetMax of (-300, 0) moves the fill's upper right corner 300 units left of its
        // anchorMax point, which is how the fill starts empty on a bar 300 wide.
        bar.fill.rectTransform.offsetMax = new Vector2(-300f, 0f);
        bar.isHorizontal = true;
        bar.speed = speed;
        bar.fullDuration = fullDuration;
        // The level text exists only when a name for it is given, and it comes before the progress
        // text among the bar's children.
        if (levelTextName != null) bar.levelText = Text(levelTextName, bar.transform);
        bar.progressText = Text(textName, bar.transform);
        return bar;
    }

    // Its texts are named prefix + "Header" and prefix + "Content".
    public static void TooltipSystem(Transform parent, Camera camera, string prefix, int wrapLimit)
    {
        TooltipSystem system = Rect("Tooltip System", parent).AddComponent<TooltipSystem>();
        Tooltip tooltip = Group("Tooltip", system.transform).gameObject.AddComponent<Tooltip>();
        tooltip.headerField = Text(prefix + "Header", tooltip.transform);
        tooltip.contentField = Text(prefix + "Content", tooltip.transform);
        tooltip.layoutElement = tooltip.gameObject.AddComponent<LayoutElement>();
        tooltip.layoutElement.preferredWidth = 300;
        tooltip.chararacterWrapLimit = wrapLimit;
        tooltip.canvasCamera = camera;
        system.tooltip = tooltip;
    }

    // SettingsMenu does not load brightness, vsync and quality: they hold SettingsData's defaults.
    public static void SettingsControls(SettingsMenu settings, Transform t)
    {
        settings.musicVolumeSlider = Slider("Music Volume", t, settings.SetMusicVolume);
        settings.effectsVolumeSlider = Slider("Effects Volume", t, settings.SetEffectsVolume);
        settings.screenShakeToggle = Toggle("Screen Shake", t, settings.SetScreenShake);
        // Display mode starts at index 0, Fullscreen. The resolution dropdown gets no options here
        // and value 0.
        settings.displayModeDropdown = Dropdown("Display Mode", t, 0, settings.SetDisplayMode, "Fullscreen", "Borderless", "Windowed");
        settings.resolutionDropdown = Dropdown("Resolution", t, 0, settings.SetResolution);
        settings.brightnessSlider = Slider("Brightness", t);
        // Set before AddListener: Slider's value setter sends onValueChanged when the value
        // changes, so this order keeps SetBrightness from running during the build. VSync below
        // follows the same order.
        settings.brightnessSlider.value = 0.5f;
        settings.brightnessSlider.onValueChanged.AddListener(settings.SetBrightness);
        settings.vsyncToggle = Toggle("VSync", t);
        settings.vsyncToggle.isOn = true;
        settings.vsyncToggle.onValueChanged.AddListener(settings.SetVSync);
        // Index 2 of Low, Medium, High, so quality starts at High.
        settings.qualityDropdown = Dropdown("Quality", t, 2, settings.SetQuality, "Low", "Medium", "High");
    }

    // The settings' dropdowns are the game's BetterDropdown, holding their value before the setter is wired.
    public static TMP_Dropdown Dropdown(string name, Transform parent, int value, UnityAction<int> onValueChanged, params string[] options)
    {
        BetterDropdown dropdown = Add<BetterDropdown>(name, parent);
        dropdown.AddOptions(new List<string>(options));
        dropdown.value = value;
        dropdown.onValueChanged.AddListener(onValueChanged);
        return dropdown;
    }

    public static Sprite Sprite(string name)
    {
        // A new 1x1 texture for every sprite, with the rect covering all of it and the pivot at
        // its bottom-left corner (Vector2.zero).
        Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    public static Material Material(string name)
    {
        // A new material on the Standard shader for each call, so no two objects share one.
        Material material = new Material(Shader.Find("Standard"));
        material.name = name;
        return material;
    }

    // The Steam boards: highest tile, highest roll and mayhem timed (casual, normal), then the challenge.
    public static LeastSquares.SteamLeaderboard[] Leaderboards()
    {
        Transform parent = Obj("Leaderboards").transform;
        // ConvertAll keeps this order, so index 0 is HighestTile_Casual through 6,
        // Challenge_Normal, and MenuScene.LeaderboardsMenu reads them by those numbers. Each
        // board's object name and leaderboardName are the same string, and all sit under a new
        // unparented root named Leaderboards.
        return System.Array.ConvertAll(new[] { "HighestTile_Casual", "HighestTile_Normal", "HighestRoll_Casual", "HighestRoll_Normal",
            "MayhemTimed_Casual", "MayhemTimed_Normal", "Challenge_Normal" }, name =>
        {
            LeastSquares.SteamLeaderboard board = Add<LeastSquares.SteamLeaderboard>(name, parent);
            board.leaderboardName = name;
            return board;
        });
    }

    // The SoundManager both scenes hold: one AudioSource child per Sound, named after it.
    public static SoundManager SoundManager()
    {
        SoundManager soundManager = Add<SoundManager>("SoundManager");
        soundManager.audioMixer = GameData.Mixer;
        // New List copies, so adding to or removing from these lists leaves GameData's collections
        // as they are.
        soundManager.audioClips = new List<AudioClip>(GameData.SpawnClips);
        soundManager.smashAudioClips = new List<AudioClip>(GameData.SmashClips);
        foreach (Sound sound in System.Enum.GetValues(typeof(Sound)))
        {
            // A Sound's source and its clip are both looked up by the enum value's name.
            AudioSource source = Add<AudioSource>(sound.ToString(), soundManager.transform);
            source.clip = GameData.Clip(sound.ToString());
            // With playOnAwake off, the sources stay silent when the scene starts.
            source.playOnAwake = false;
        }
        return soundManager;
    }

    // The object "AccountManager" both scenes hold.
    public static AccountManager AccountManager()
    {
        AccountManager accountManager = Add<AccountManager>("AccountManager");
        accountManager.ranks = GameData.Ranks;
        return accountManager;
    }
}
