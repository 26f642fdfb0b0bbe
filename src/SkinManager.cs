/*
 * Loads every skin prefab from the three Skins resource folders at Awake and applies the saved
 * choice for each SkinType to the block manager and sound manager. A choice is a string stored
 * under the type's name, e.g. key MATERIAL holding a skin's source, and a skin matches only when
 * both its source and its type agree. UnlockSkin stores int 1 under a source, then announces each
 * skin with that source.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinManager : MonoBehaviour
{
    public BlockManager blockManager;

    public SoundManager soundManager;

    public UnlockEntry unlockEntry;

    private List<Skin> allSkins = new List<Skin>();

    void Awake()
    {
        PlayerPrefsUtils.TryInitializeFBPP();

        // All three folders feed one list, which is why the lookups below filter by SkinType as
        // well as by source.
        foreach (GameObject skinObject in Resources.LoadAll<GameObject>("Skins/MaterialSkins"))
        {
            allSkins.Add(skinObject.GetComponent<MaterialSkin>());
        }
        foreach (GameObject skinObject in Resources.LoadAll<GameObject>("Skins/ParticleSkins"))
        {
            allSkins.Add(skinObject.GetComponent<ParticleSkin>());
        }
        foreach (GameObject skinObject in Resources.LoadAll<GameObject>("Skins/SoundSkins"))
        {
            allSkins.Add(skinObject.GetComponent<SoundSkin>());
        }

        SetupSkins();
    }

    public void UnlockSkin(string source)
    {
        FBPP.SetInt(source, 1);
        FBPP.Save();

        foreach (Skin skin in allSkins)
        {
            // Several skins may share a source; each of them is announced and passed to
            // unlockEntry.
            if (skin.source == source)
            {
                GameEvents.instance.NewSkin(skin);
                unlockEntry.Initialize(skin);
            }
        }
    }

    private Skin GetSelectedSkin(SkinType skinType)
    {
        string source = FBPP.GetString(skinType.ToString(), "");

        foreach (Skin skin in allSkins)
        {
            // Checking the type too keeps a saved source from selecting a skin of another type.
            if (skin.source == source && skin.GetSkinType() == skinType)
            {
                return skin;
            }
        }

        return null;
    }

    // A type whose key is not saved yet keeps the scene's default.
    private void SetupSkins()
    {
        SoundSkin soundSkin = GetSelectedSkin(SkinType.SOUND) as SoundSkin;
        if (soundSkin != null)
        {
            soundManager.audioClips = soundSkin.audioClips;
            soundManager.smashAudioClips = soundSkin.smashAudioClips;
        }

        MaterialSkin materialSkin = GetSelectedSkin(SkinType.MATERIAL) as MaterialSkin;
        if (materialSkin != null)
        {
            // Both colours are read before the swap: the new dark material takes the old dark
            // colour, and the light material is set back to its earlier colour after
            // blockManager.SetupSkins has run.
            ToonColor darkColor = new ToonColor(blockManager.darkMaterial);
            ToonColor lightColor = new ToonColor(blockManager.lightMaterial);

            // A copy, so tinting it leaves the skin's own material asset unchanged.
            Material material = new Material(materialSkin.material);
            ToonColor.Set(darkColor, material);
            blockManager.darkMaterial = material;
            blockManager.SetupSkins();
            ToonColor.Set(lightColor, blockManager.lightMaterial);
        }

        Skin smashSkin = GetSelectedSkin(SkinType.SMASH);
        if (smashSkin != null)
        {
            blockManager.smashParticleController = smashSkin.GetComponent<ParticleController>();
        }

        Skin spawnSkin = GetSelectedSkin(SkinType.SPAWN);
        if (spawnSkin != null)
        {
            // A spawn skin whose source contains "None" switches the spawn effect off rather than
            // supplying one.
            blockManager.spawnParticleController = spawnSkin.source.Contains("None") ? null : spawnSkin.GetComponent<ParticleController>();
        }
    }
}
