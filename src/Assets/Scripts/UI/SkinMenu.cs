/*
 * Loads every skin prefab from the Resources folders into allSkins once. It finds a type's
 * selected skin by the source string stored in FBPP. Open activates the menu, refreshes audio
 * clips and initializes each child SkinEntry. OnSelect deselects other entries of the same skin
 * type. Close disables tooltips, saves FBPP and hides the menu. CalculateProgress reports unlocked
 * skins as a count string.
 */
using System.Collections.Generic;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;

public class SkinMenu : MonoBehaviour
{
    public bool isOpen;
    public List<SkinEntry> skinEntries = new List<SkinEntry>();
    public List<Skin> allSkins = new List<Skin>();

    /// <summary>
    /// Guards Awake, which CalculateProgress may call directly before Unity does.
    /// </summary>
    bool isInitialized;

    public void Awake()
    {
        if (isInitialized)
        {
            return;
        }

        isInitialized = true;

        PlayerPrefsUtils.TryInitializeFBPP();

        // A list already filled in the Inspector is kept as it is. Otherwise material, particle
        // and sound skins are appended in that order.
        if (allSkins.Count == 0)
        {
            GameObject[] materialSkins = Resources.LoadAll<GameObject>("Skins/MaterialSkins");

            foreach (GameObject materialSkin in materialSkins)
            {
                allSkins.Add(materialSkin.GetComponent<MaterialSkin>());
            }

            GameObject[] particleSkins = Resources.LoadAll<GameObject>("Skins/ParticleSkins");

            foreach (GameObject particleSkin in particleSkins)
            {
                allSkins.Add(particleSkin.GetComponent<ParticleSkin>());
            }

            GameObject[] soundSkins = Resources.LoadAll<GameObject>("Skins/SoundSkins");

            foreach (GameObject soundSkin in soundSkins)
            {
                allSkins.Add(soundSkin.GetComponent<SoundSkin>());
            }
        }
    }

    public Skin GetSelectedSkin(SkinType skinType)
    {
        // The preference key is the skin type's enum name. The result is null when no skin's
        // source equals the stored string.
        string selectedSkin = FBPP.GetString(skinType.ToString(), "");

        foreach (var skin in allSkins)
        {
            if (skin.source == selectedSkin)
            {
                return skin;
            }
        }

        return null;
    }

    public void Open()
    {
        if (isOpen)
        {
            return;
        }

        gameObject.SetActive(true);

        SoundManager.instance.UpdateAudioClips();

        // Entries are gathered again on each opening, after the menu object is activated, because
        // GetComponentsInChildren skips inactive objects by default.
        skinEntries = new List<SkinEntry>(GetComponentsInChildren<SkinEntry>());
        isOpen = true;

        for (int i = 0; i < skinEntries.Count; i++)
        {
            skinEntries[i].Initialize();
        }
    }

    public void Close()
    {
        if (!isOpen)
        {
            return;
        }

        foreach (var skinEntry in skinEntries)
        {
            skinEntry.tooltipTrigger.Disable();
        }

        isOpen = false;

        FBPP.Save();
        gameObject.SetActive(false);
    }

    public void OnSelect(SkinEntry skinEntry)
    {
        for (int i = 0; i < skinEntries.Count; i++)
        {
            SkinEntry e = skinEntries[i];

            if (e == skinEntry)
            {
                continue;
            }

            // Selection is exclusive only within a skin type, so picking a sound skin leaves
            // material and particle selections untouched.
            if (skinEntry.skin.GetSkinType() == e.skin.GetSkinType())
            {
                e.Deselect();
            }
        }
    }

    public string CalculateProgress()
    {
        if (allSkins.Count == 0)
        {
            Awake();
        }

        var progress = 0;
        var maxProgress = 0;

        foreach (var skin in allSkins)
        {
            // Sources equal to x, or containing standard or none in any case, are left out of both
            // counts. Every other skin adds to the total, and adds to progress when its FBPP flag
            // is 1; 3 unlocked of 12 gives 3/12.
            if (skin.source == "x" || skin.source.ContainsInsensitive("standard") || skin.source.ContainsInsensitive("none"))
            {
                continue;
            }

            if (FBPP.GetInt(skin.source, 0) == 1)
            {
                progress++;
            }

            maxProgress++;
        }

        return progress + "/" + maxProgress;
    }
}
