using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Helpers that both scene builders use to make the objects a scene file would hold.
public static class UI
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        TextMeshProUGUI t = Add<TextMeshProUGUI>(name, parent);
        t.text = text;
        return t;
    }

    public static Button Button(string name, Transform parent, UnityAction onClick = null)
    {
        GameObject go = Obj(name, parent);
        Image image = go.AddComponent<Image>();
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

    // The settings controls both scenes hold. SettingsMenu does not set brightness, vsync and quality
    // from the saved settings: they hold SettingsData's defaults, set before the setters are wired.
    public static void SettingsControls(SettingsMenu settings, Transform t)
    {
        settings.musicVolumeSlider = Slider("Music Volume", t, settings.SetMusicVolume);
        settings.effectsVolumeSlider = Slider("Effects Volume", t, settings.SetEffectsVolume);
        settings.screenShakeToggle = Toggle("Screen Shake", t, settings.SetScreenShake);
        settings.displayModeDropdown = Dropdown("Display Mode", t, 0, settings.SetDisplayMode, "Fullscreen", "Borderless", "Windowed");
        settings.resolutionDropdown = Dropdown("Resolution", t, 0, settings.SetResolution);
        settings.brightnessSlider = Slider("Brightness", t);
        settings.brightnessSlider.value = 0.5f;
        settings.brightnessSlider.onValueChanged.AddListener(settings.SetBrightness);
        settings.vsyncToggle = Toggle("VSync", t);
        settings.vsyncToggle.isOn = true;
        settings.vsyncToggle.onValueChanged.AddListener(settings.SetVSync);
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
        Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    public static Material Material(string name)
    {
        Material material = new Material(Shader.Find("Standard"));
        material.name = name;
        return material;
    }

    public static AudioClip Clip(string name)
    {
        return AudioClip.Create(name, 1, 1, 44100, false);
    }

    // A Steam leaderboard named after its board.
    public static LeastSquares.SteamLeaderboard Leaderboard(string name, Transform parent)
    {
        LeastSquares.SteamLeaderboard board = Add<LeastSquares.SteamLeaderboard>(name, parent);
        board.leaderboardName = name;
        return board;
    }

    // The SoundManager both scenes hold: one AudioSource child per Sound, named after it.
    public static SoundManager SoundManager()
    {
        SoundManager soundManager = Add<SoundManager>("SoundManager");
        soundManager.audioMixer = GameData.Mixer;
        soundManager.audioClips = new List<AudioClip>(GameData.SpawnClips);
        soundManager.smashAudioClips = new List<AudioClip>(GameData.SmashClips);
        foreach (Sound sound in System.Enum.GetValues(typeof(Sound)))
        {
            AudioSource source = Add<AudioSource>(sound.ToString(), soundManager.transform);
            source.clip = GameData.SoundClip(sound);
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
