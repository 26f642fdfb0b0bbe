/*
 * Keeps the player's settings in static fields so any scene can read them. Awake loads each
 * setting from PlayerPrefs, using a default when the key is missing, and SaveSettings writes them
 * back. Difficulty alone goes through FBPP, which TryInitializeFBPP prepares first. SaveSettings
 * ends by saving the FBPP store.
 */
using UnityEngine;

public class SettingsData : MonoBehaviour
{
    public static float musicVolume;
    public static float effectsVolume;
    public static bool screenShake;
    public static string resolution;
    public static int displayModeIndex;
    public static bool vsync;
    public static int qualityIndex;
    public static float brightness;
    public static Difficulty difficulty;

    public void Awake()
    {
        PlayerPrefsUtils.TryInitializeFBPP();

        musicVolume = PlayerPrefs.GetFloat("musicVolume", 1.0f);
        effectsVolume = PlayerPrefs.GetFloat("effectsVolume", 1.0f);
        // Booleans are stored as ints, with 1 meaning true; a missing key defaults to on.
        screenShake = PlayerPrefs.GetInt("screenShake", 1) == 1;
        resolution = PlayerPrefs.GetString("resolution", "1920 x 1080");
        displayModeIndex = PlayerPrefs.GetInt("displayModeIndex", 0);
        vsync = PlayerPrefs.GetInt("vsync", 1) == 1;
        qualityIndex = PlayerPrefs.GetInt("qualityIndex", 2);
        brightness = PlayerPrefs.GetFloat("brightness", 0.5f);
        difficulty = (Difficulty)FBPP.GetInt("Difficulty", (int)Difficulty.NORMAL);
    }

    public static void SaveSettings()
    {
        PlayerPrefs.SetFloat("musicVolume", musicVolume);
        PlayerPrefs.SetFloat("effectsVolume", effectsVolume);
        PlayerPrefs.SetInt("screenShake", screenShake ? 1 : 0);
        PlayerPrefs.SetString("resolution", resolution);
        PlayerPrefs.SetInt("displayModeIndex", displayModeIndex);
        PlayerPrefs.SetInt("vsync", vsync ? 1 : 0);
        PlayerPrefs.SetInt("qualityIndex", qualityIndex);
        PlayerPrefs.SetFloat("brightness", brightness);
        FBPP.SetInt("Difficulty", (int)difficulty);

        // Only the FBPP store is saved explicitly here.
        FBPP.Save();
    }
}
