/*
 * Binds the settings screen's sliders, toggles and dropdowns to SettingsData. Start fills the
 * resolution dropdown from the screen's supported modes. InitializeUI then moves each control to
 * its stored value, and InitializeSettings applies the stored values to audio, quality, display
 * and screen through the setters. Each setter applies its value and writes it back to
 * SettingsData, which is saved on Close and whenever the component is disabled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SettingsMenu : MonoBehaviour
{
    public bool isOpened;
    /// <summary>
    /// Filled from Screen.resolutions in Start. One dropdown option is added per mode, so option i
    /// matches entry i.
    /// </summary>
    public Resolution[] possibleResolutions;

    public Slider musicVolumeSlider;
    public Slider effectsVolumeSlider;
    public Slider brightnessSlider;
    public Toggle screenShakeToggle;
    public TMP_Dropdown qualityDropdown;
    public TMP_Dropdown displayModeDropdown;
    public TMP_Dropdown resolutionDropdown;
    public TMP_Dropdown difficultyDropdown;
    public Toggle vsyncToggle;

    public virtual void Start()
    {
        possibleResolutions = Screen.resolutions;
        resolutionDropdown.ClearOptions();

        List<string> options = new List<string>();

        foreach (var res in possibleResolutions)
        {
            // A width x height that is already listed gets its refresh rate appended, giving for
            // example 1920x1080 and then 1920x1080 60Hz. This keeps one option per mode and
            // indices aligned with possibleResolutions.
            if (options.Contains(res.width.ToString() + "x" + res.height.ToString()))
            {
                options.Add(res.width.ToString() + "x" + res.height.ToString() + " " + res.refreshRate.ToString() + "Hz");
            }
            else
            {
                options.Add(res.width.ToString() + "x" + res.height.ToString());
            }
        }

        resolutionDropdown.AddOptions(options);

        InitializeUI();
        InitializeSettings();
    }

    public void InitializeUI()
    {
        musicVolumeSlider.value = SettingsData.musicVolume;
        effectsVolumeSlider.value = SettingsData.effectsVolume;
        screenShakeToggle.isOn = SettingsData.screenShake;
        qualityDropdown.value = SettingsData.qualityIndex;
        vsyncToggle.isOn = SettingsData.vsync;
        brightnessSlider.value = SettingsData.brightness;

        if (difficultyDropdown != null)
        {
            difficultyDropdown.value = (int)PersistenceManager.GetDifficulty();
        }
        displayModeDropdown.value = SettingsData.displayModeIndex;

        // Selects the mode that matches the current width, height and refresh rate. If none
        // matches, the last mode is selected. With no modes, the selection is left unchanged.
        for (int i = 0; i < possibleResolutions.Length; i++)
        {
            if (possibleResolutions[i].width == Screen.width && possibleResolutions[i].height == Screen.height)
            {
                if (possibleResolutions[i].refreshRate == Screen.currentResolution.refreshRate)
                {
                    resolutionDropdown.value = i;
                    break;
                }
            }

            if (i == possibleResolutions.Length - 1)
            {
                resolutionDropdown.value = i;
            }
        }
    }

    public void InitializeSettings()
    {
        SetMusicVolume(SettingsData.musicVolume);
        SetEffectsVolume(SettingsData.effectsVolume);
        SetScreenShake(SettingsData.screenShake);
        SetDifficulty((int)SettingsData.difficulty);
        SetDisplayMode(SettingsData.displayModeIndex);
        // Uses the index InitializeUI picked from the current screen rather than the stored
        // resolution string.
        SetResolution(resolutionDropdown.value);
        SetQuality(SettingsData.qualityIndex);
        SetVSync(SettingsData.vsync);
    }

    /// <summary>
    /// Saving here also covers the menu being deactivated without a Close call.
    /// </summary>
    public void OnDisable()
    {
        SettingsData.SaveSettings();
    }

    public virtual void Open()
    {
        // Repeat calls are ignored, so Close saves only once per opening.
        if (isOpened)
        {
            return;
        }

        isOpened = true;
    }

    public virtual void Close()
    {
        if (!isOpened)
        {
            return;
        }

        SettingsData.SaveSettings();

        isOpened = false;
    }

    public virtual void GoBack()
    {
        Close();
    }

    public virtual void PressBackButton()
    {
        GoBack();
    }

    /// <summary>
    /// The dropdown index is cast directly to Difficulty, so the option order must match the enum
    /// order.
    /// </summary>
    public virtual void SetDifficulty(int difficulty)
    {
        PersistenceManager.SetDifficulty((Difficulty)difficulty);
        SettingsData.difficulty = (Difficulty)difficulty;
    }

    public virtual void SetMusicVolume(float musicVolume)
    {
        SoundManager.instance.SetMusicMasterVolume(musicVolume);
        SettingsData.musicVolume = musicVolume;
    }

    public virtual void SetScreenShake(bool screenShake)
    {
        SettingsData.screenShake = screenShake;
    }

    /// <summary>
    /// Goes through the game's sound manager when a GameManager exists; otherwise it uses the
    /// global SoundManager instance.
    /// </summary>
    public virtual void SetEffectsVolume(float effectsVolume)
    {
        if (GameManager.instance != null)
        {
            GameManager.instance.soundManager.SetEffectsMasterVolume(effectsVolume);
        }
        else
        {
            SoundManager.instance.SetEffectsMasterVolume(effectsVolume);
        }

        SettingsData.effectsVolume = effectsVolume;
    }

    /// <summary>
    /// The dropdown index is passed straight in as the quality level, so the options must follow
    /// the project's quality level order.
    /// </summary>
    public virtual void SetQuality(int quality)
    {
        QualitySettings.SetQualityLevel(quality);
        SettingsData.qualityIndex = quality;
    }

    /// <summary>
    /// Only stores the value in SettingsData.
    /// </summary>
    public virtual void SetBrightness(float brightness)
    {
        SettingsData.brightness = brightness;
    }

    public virtual void SetDisplayMode(int displayMode)
    {
        // Index 0 gives exclusive full screen on Windows players and a maximized window elsewhere;
        // 1 gives a borderless full-screen window; 2 gives windowed. Any other index changes no
        // mode but is still stored.
        switch (displayMode)
        {
            case 0:
                if (Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
                }
                else
                {
                    Screen.fullScreenMode = FullScreenMode.MaximizedWindow;
                }
                break;
            case 1:
                Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
                break;
            case 2:
                Screen.fullScreenMode = FullScreenMode.Windowed;
                break;
        }

        SettingsData.displayModeIndex = displayMode;
    }

    public virtual void SetResolution(int resolutionIndex)
    {
        // Parses the option text: splitting 1920x1080 60Hz on x gives 1920 and 1080 60Hz, and the
        // part before the space gives 1080. The full text, suffix included, is what gets stored.
        string resolutionText = resolutionDropdown.options[resolutionIndex].text;
        string[] resolutionArray = resolutionText.Split('x');
        int width = int.Parse(resolutionArray[0]);
        int height = int.Parse(resolutionArray[1].Split(' ')[0]);

        Screen.SetResolution(width, height, Screen.fullScreenMode);
        SettingsData.resolution = resolutionText;
    }

    public virtual void SetVSync(bool vsync)
    {
        // Waits for one vertical blank per frame when on and none when off.
        QualitySettings.vSyncCount = vsync ? 1 : 0;
        SettingsData.vsync = vsync;
    }
}
