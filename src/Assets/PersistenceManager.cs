/*
 * Holds state that outlives scene loads: static mode and menu flags, the difficulty stored in
 * FBPP, and the monument list loaded by the first instance. From that state it resolves skin icons
 * from either a monument name or a rank string such as "Tier3".
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class PersistenceManager : MonoBehaviour
{
    public static PersistenceManager instance;

    public static Difficulty GetDifficulty()
    {
        // An unset key yields EASY.
        return (Difficulty)FBPP.GetInt("Difficulty", (int)Difficulty.EASY);
    }
    public static void SetDifficulty(Difficulty difficulty)
    {
        FBPP.SetInt("Difficulty", (int)difficulty);
    }

    public void Awake()
    {
        // The first instance keeps itself across scenes and loads the monuments; later copies
        // destroy themselves, so the list is filled once.
        if (instance == null)
        {
            instance = this;
            monuments = Resources.LoadAll<Monument>("Monuments").ToList();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }
    }

    public static bool openLoadout;
    public static bool openMainMenuFromGame;
    public static Sprite FindSkinIcon(string source)
    {
        Monument monument = GetMonument(source);
        if (monument != null)
        {
            return monument.icon;
        }
        // A monument name is matched first. Otherwise the first digit run is read as a 1-based
        // rank, so "Tier3" gives ranks[2]; a string with no digits gives 0 and a null icon.
        int rankNumber = ParseStringToInt(source);
        if (rankNumber != 0)
        {
            // Uses the menu's account manager when MenuManager.instance is set, else the game's.
            if (MenuManager.instance != null)
            {
                return MenuManager.instance.accountManager.ranks[rankNumber - 1].emblemIcon;
            }
            return GameManager.instance.accountManager.ranks[rankNumber - 1].emblemIcon;
        }
        return null;
    }

    public static List<Monument> monuments;

    public static Monument GetMonument(string source)
    {
        foreach (Monument monument in monuments)
        {
            if (monument.monumentName == source)
            {
                return monument;
            }
        }
        return null;
    }

    public static GameMode currentGameMode;

    public static bool IsMayhem()
    {
        if (PersistenceManager.currentGameMode != GameMode.MAYHEM && PersistenceManager.currentGameMode != GameMode.MAYHEM_TIMED)
        {
            return false;
        }
        return true;
    }
    public static int ParseStringToInt(string inputString)
    {
        string pattern = @"\d+";
        // Only the first digit run counts, so "a12b7" gives 12; a run too large for int fails
        // TryParse and gives 0.
        Match match = Regex.Match(inputString, pattern);
        if (match.Success && int.TryParse(match.Value, out int result))
        {
            return result;
        }
        return 0;
    }

    public static string GenerateRandomCode()
    {
        int length = 5;
        // Picks 5 characters independently from the 36-character alphabet; Random.Range with ints
        // excludes the upper bound.
        return new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", length)
        .Select(s => s[Random.Range(0, s.Length)]).ToArray());
    }
    public static int challengeTextIndex;
}
