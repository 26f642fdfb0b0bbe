/*
 * Drives a popup that slides in to announce either a newly unlocked skin or an earned achievement,
 * then slides back out after three seconds. For a skin it builds one of two previews: an icon for
 * particle and sound skins, tinted from the source monument's colors when one exists, or a cube
 * showing a tinted copy of a material skin's material. The skin and achievement fields mark what
 * is showing. OnClose clears them, so calling it again with both null does nothing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UnlockEntry : MonoBehaviour
{
    
    public TextMeshProUGUI skinDescription;
    
    public TextMeshProUGUI achievementTitle;
    
    public TextMeshProUGUI achievementDescription;
    
    public Image icon;
    
    /// <summary>
    /// Non-null while a skin is shown; OnClose uses this to decide whether the skin container must
    /// slide out.
    /// </summary>
    public Skin skin;
    
    /// <summary>
    /// Non-null while an achievement is shown, with the same role in OnClose as the skin field.
    /// </summary>
    public Achievement achievement;
    
    public GameObject skinContainer;
    
    public GameObject achievementContainer;
    
    public GameObject cubeHolder;
    
    public MeshRenderer cubeRenderer;
    
    public GameObject iconPlane;
    
    public GameObject backgroundIcon;
    
    public GameObject raysIcon;
    
    public GameObject soundIcon;

    
    public void Initialize(Skin skin) {
        soundIcon.SetActive(false);
        icon.gameObject.SetActive(false);
        this.skin = skin;
        skinDescription.text = skin.skinName;
    
        raysIcon.SetActive(true);
        // Spins the rays one full turn every 5 seconds by mapping the tweened 0..1 value to 0..360
        // degrees, restarting from 0 each loop.
        LeanTween.value(raysIcon, 0f, 1f, 5f).setOnUpdate(value => {
            raysIcon.transform.rotation = Quaternion.Euler(0, 0, value * 360f);
        }).setLoopClamp();
        raysIcon.LeanScale(Vector3.one * 1.6f, 1.5f).setLoopPingPong().setEaseInOutSine();
        if (skin is ParticleSkin || skin is SoundSkin) {
            icon.gameObject.SetActive(true);
            backgroundIcon.SetActive(true);
            iconPlane.SetActive(false);
            icon.sprite = PersistenceManager.FindSkinIcon(skin.source);
            cubeHolder.SetActive(false);
            backgroundIcon.GetComponent<Image>().sprite = skin.icon;
            // Sound skins show the speaker icon in place of the background image.
            if (skin is SoundSkin) {
                soundIcon.SetActive(true);
                backgroundIcon.SetActive(false);
            }
            Monument monument = PersistenceManager.GetMonument(skin.source);
            if (monument != null) {
                // Any monument found here is cast to UpgradeMonument for its colors. Particle
                // skins always take the light color, and useDarkColor is only consulted for sound
                // skins.
                UpgradeMonument upgradeMonument = (UpgradeMonument)monument;
                if (skin is SoundSkin) {
                    if (skin.useDarkColor) {
                        icon.GetComponent<Image>().color = upgradeMonument.darkColor.baseColor;
                        soundIcon.GetComponent<Image>().color = upgradeMonument.darkColor.baseColor;
                    } else {
                        icon.GetComponent<Image>().color = upgradeMonument.lightColor.baseColor;
                        soundIcon.GetComponent<Image>().color = upgradeMonument.lightColor.baseColor;
                    }
                } else {
                    icon.GetComponent<Image>().color = upgradeMonument.lightColor.baseColor;
                }
            } else {
                // Without a monument the icon keeps its own colors untinted.
                icon.GetComponent<Image>().color = Color.white;
            }
        } else if (skin is MaterialSkin) {
            iconPlane.SetActive(false);
            backgroundIcon.SetActive(false);
            raysIcon.SetActive(false);
            cubeHolder.SetActive(true);
            MaterialSkin materialSkin = (MaterialSkin) skin;
            // Tinting a new Material copied from the skin's asset leaves the shared asset
            // unchanged.
            Material material = new Material(materialSkin.material);
            Monument monument = PersistenceManager.GetMonument(skin.source);
            if (monument != null) {
                UpgradeMonument upgradeMonument = (UpgradeMonument) monument;
                if (skin.useDarkColor)
                {
                    ToonColor.Set(upgradeMonument.darkColor, material);
                }
                else
                {
                    ToonColor.Set(upgradeMonument.lightColor, material);
                }
            }
            cubeRenderer.material = material;
        }
        gameObject.SetActive(true);
        skinContainer.LeanMoveLocalX(0f, 0.5f).setEaseOutBack().setOnComplete(() => { });
        // Closes automatically after 3 seconds.
        LeanTween.delayedCall(3f, () => { OnClose(); });
    }
    
    public void Initialize(Achievement achievement) {
        this.achievement = achievement;
        // E.g. a reward of 50 shows "+50XP!".
        achievementTitle.text = "+" + achievement.reward + "XP!";
        achievementDescription.text = achievement.GetDescription();
        gameObject.SetActive(true);
        achievementContainer.LeanMoveLocalX(0f, 0.5f).setEaseOutBack().setOnComplete(() => {
            // The yellow pulse starts only after the slide-in completes.
            achievementContainer.LeanColor(Color.yellow, 0.8f).setEaseInOutSine().setLoopPingPong();
        });
        LeanTween.delayedCall(3f, () => { OnClose(); });
    }

    
    public void OnClose() {
        // Each branch clears its field before tweening the container to x=700, so the slide-out
        // and sound happen once per shown item. The object is hidden only when that tween
        // completes.
        if (skin != null) {
            skin = null;
            skinContainer.LeanMoveLocalX(700f, 0.5f).setEaseInBack().setOnComplete(() => { gameObject.SetActive(false); });
            GameManager.instance.soundManager.PlaySound(Sound.NEW_SKIN_REMOVE);
        }
        if (achievement != null) {
            achievement = null;
            achievementContainer.LeanMoveLocalX(700f, 0.5f).setEaseInBack().setOnComplete(
              () => { gameObject.SetActive(false); });
            GameManager.instance.soundManager.PlaySound(Sound.NEW_SKIN_REMOVE);
        }
        
    }
}
