using System.Collections.Generic;
using UnityEngine;

// Game scene: unlocks skins and puts the loadout's selected skins to work.
public class SkinManager : MonoBehaviour
{
    public BlockManager blockManager;

    public SoundManager soundManager;

    // Copied for each unlock notice.
    public UnlockEntry unlockEntryPrefab;

    public Transform unlockEntryParent;

    private List<Skin> allSkins = new List<Skin>();

    void Awake()
    {
        PlayerPrefsUtils.TryInitializeFBPP();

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
        allSkins.RemoveAll(skin => skin == null);

        SetupSkins();
    }

    public void UnlockSkin(string source)
    {
        FBPP.SetInt(source, 1);
        FBPP.Save();

        foreach (Skin skin in allSkins)
        {
            if (skin.source != source)
            {
                continue;
            }

            GameEvents.instance.NewSkin(skin);

            if (unlockEntryPrefab != null)
            {
                UnlockNotices.Show(unlockEntryPrefab, unlockEntryParent).Initialize(skin);
            }
        }
    }

    private Skin GetSelectedSkin(SkinType skinType)
    {
        string source = FBPP.GetString(skinType.ToString(), "");

        foreach (Skin skin in allSkins)
        {
            if (skin.source == source && skin.GetSkinType() == skinType)
            {
                return skin;
            }
        }

        return null;
    }

    private void SetupSkins()
    {
        SoundSkin soundSkin = GetSelectedSkin(SkinType.SOUND) as SoundSkin;
        if (soundSkin != null && soundManager != null)
        {
            soundManager.audioClips = soundSkin.audioClips;
            soundManager.smashAudioClips = soundSkin.smashAudioClips;
        }

        if (blockManager == null)
        {
            return;
        }

        MaterialSkin materialSkin = GetSelectedSkin(SkinType.MATERIAL) as MaterialSkin;
        if (materialSkin != null && materialSkin.material != null && blockManager.darkMaterial != null)
        {
            ToonColor darkColor = new ToonColor(blockManager.darkMaterial);
            ToonColor lightColor = blockManager.lightMaterial != null ? new ToonColor(blockManager.lightMaterial) : null;

            Material material = new Material(materialSkin.material);
            ToonColor.Set(darkColor, material);
            blockManager.darkMaterial = material;
            blockManager.SetupSkins();

            if (lightColor != null)
            {
                ToonColor.Set(lightColor, blockManager.lightMaterial);
            }
        }

        Skin smashSkin = GetSelectedSkin(SkinType.SMASH);
        if (smashSkin != null && smashSkin.GetComponent<ParticleController>() != null)
        {
            blockManager.smashParticleController = smashSkin.GetComponent<ParticleController>();
        }

        Skin spawnSkin = GetSelectedSkin(SkinType.SPAWN);
        if (spawnSkin != null)
        {
            blockManager.spawnParticleController = spawnSkin.source.Contains("None") ? null : spawnSkin.GetComponent<ParticleController>();
        }
    }
}

// The unlock notices (skins and achievements) on screen: each is a copy of the entry, stacked while several show.
static class UnlockNotices
{
    private static List<UnlockEntry> shown = new List<UnlockEntry>();

    public static UnlockEntry Show(UnlockEntry prefab, Transform parent)
    {
        shown.RemoveAll(entry => entry == null);

        if (parent == null)
        {
            parent = prefab.transform.parent;
        }

        UnlockEntry unlockEntry = Object.Instantiate(prefab, parent);
        unlockEntry.transform.localPosition = prefab.transform.localPosition + Vector3.down * 150f * shown.Count;
        shown.Add(unlockEntry);

        LeanTween.delayedCall(unlockEntry.gameObject, 4f, () =>
        {
            if (unlockEntry != null)
            {
                Object.Destroy(unlockEntry.gameObject);
            }
        });

        return unlockEntry;
    }
}
