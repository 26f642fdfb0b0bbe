/*
 * Shows one skin as a tile in the skin menu and stores which skin is chosen. Initialize reads the
 * unlock flag from FBPP under skin.source and restores any saved choice through Select(false). It
 * then builds one of three views: a tinted cube preview with an optional particle effect, a
 * sound-pack icon, or a locked placeholder with an unlock hint. Select saves skin.source under the
 * skin-type key, plays feedback when animate is true, fades in selectedImage and tells the skin
 * menu. Deselect fades selectedImage out, and isSelected guards both methods.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using Unity.VisualScripting;

public class SkinEntry : MonoBehaviour, IPointerEnterHandler
{
    /// <summary>
    /// Its source string is both the FBPP unlock key and the value saved as the current selection.
    /// </summary>
    public Skin skin;
    public Image icon;
    public GameObject selectedImage;
    public bool isUnlocked;
    public bool isSelected;
    
    public TooltipTrigger tooltipTrigger;
    public MeshRenderer cubeRenderer;
    public MeshRenderer iconPlane;
    public GameObject cubeHolder;
    public GameObject vfxHolder;

    /// <summary>
    /// Set only in Initialize, and only for a ParticleSkin; while it is null, Select gives sound
    /// feedback instead of particles.
    /// </summary>
    ParticleController particleController;

    public GameObject soundIconBackground;
    public GameObject soundIcon;
    public GameObject speakerIcon;
    public GameObject background;

    /// <summary>
    /// Initialize passes animate false to restore the saved state without sound or fade.
    /// </summary>
    public void Select(bool animate)
    {
        // Special condition for spawn skins
        if(isSelected && skin.GetSkinType()== SkinType.SPAWN)
        {
            FBPP.SetString("SPAWN", "SpawnNone");
            
            if(animate)SoundManager.instance.PlaySound(Sound.SMASH);
            if(particleController != null && animate) particleController.Play(true);
            Deselect();

            return;
        }
        


        // Locked entries ignore clicks entirely and give no feedback.
        if (!isUnlocked)
        {
            return;
        }
        
        // Feedback plays before the isSelected check, so clicking the selected skin again still
        // plays it.
        if((particleController != null) && animate)
        {
            particleController.Play(true);
            SoundManager.instance.PlaySound(Sound.SMASH);
        }
        else if(animate)
        {
            if(skin.GetSkinType() == SkinType.SOUND)
            {
                // SoundManager's clip sets are swapped at once so the preview already uses the new
                // pack.
                SoundManager.instance.audioClips = ((SoundSkin)skin).audioClips;
                SoundManager.instance.smashAudioClips = ((SoundSkin)skin).smashAudioClips;

                // The integer Random.Range excludes its upper bound, so this picks 0 or 1 with
                // even odds.
                if(Random.Range(0, 2) == 0)
                {
                    SoundManager.instance.PlaySound(Sound.BLOCK_SPAWN);
                }
                else
                {
                    SoundManager.instance.PlaySound(Sound.SMASH);
                }
            }
            else
            {
                SoundManager.instance.PlaySound(Sound.BLOCK_SPAWN);
            }
            
        }    

        if (isSelected)
        {
            return;
        }

        isSelected = true;

        // The key is the type name, for example SOUND. Initialize compares this stored value with
        // skin.source to restore the selection.
        FBPP.SetString(skin.GetSkinType().ToString(), skin.source);
        
        if(animate)
        {
            // Alpha is reset first so the fade always starts from transparent.
            selectedImage.GetComponent<CanvasGroup>().alpha = 0;
            selectedImage.GetComponent<CanvasGroup>().LeanAlpha(1, 0.2f).setEaseInOutSine();
        }
        else
        {
            selectedImage.GetComponent<CanvasGroup>().alpha = 1;
        }
        
        // The menu is only notified when the selection actually changes, because of the isSelected
        // return above.
        MenuManager.instance.skinMenu.OnSelect(this);
    }

    public void Deselect()
    {
        if (!isUnlocked)
        {
            return;
        }

        // This guard keeps an unselected entry from restarting the fade-out.
        if(!isSelected) return;

        // Cancelling a fade-in that is still running keeps it from fighting this fade-out.
        selectedImage.LeanCancel();
        selectedImage.GetComponent<CanvasGroup>().LeanAlpha(0, 0.2f).setEaseInOutSine();

        isSelected = false;
    }

    public void Initialize()
    {
        tooltipTrigger.enabled = true;
        
        speakerIcon.SetActive(false);
        soundIcon.SetActive(false);
        soundIconBackground.SetActive(false);

        // The unlock flag is stored as 1; the default of 0 leaves the entry locked.
        if(FBPP.GetInt(skin.source, 0) == 1)
        {
            isUnlocked = true;
        }

        // This runs before the visuals are built. For a locked skin, Select(false) returns early,
        // so a saved but locked selection is not shown.
        if(FBPP.GetString(skin.GetSkinType().ToString(), "") == skin.source)
        {
            Select(false);
        }
        
        if(isUnlocked)
        {
            tooltipTrigger.SetText(skin.skinName, "");

            // The City pack's hint stays until the "Traffic Enjoyer" flag is set.
            if(skin.source == "City" && FBPP.GetInt("Traffic Enjoyer", 0) == 0)
            {
                tooltipTrigger.SetText(skin.skinName, "There is an available achievement related to this sound pack.");
            }
            

            cubeHolder.gameObject.SetActive(true);
            icon.gameObject.SetActive(false);

            if(skin.GetSkinType() != SkinType.SOUND)
            {
                icon.gameObject.SetActive(false);
                soundIconBackground.SetActive(false);
                soundIcon.SetActive(false);

                // The cube's own material is used unless the skin brings one. Only the new copy is
                // tinted below.
                Material sourceMaterial = cubeRenderer.material;
                if(skin is MaterialSkin) 
                {
                    sourceMaterial = (skin as MaterialSkin).material;
                }

                Material cubeMaterial = new Material(sourceMaterial);

                if(skin is ParticleSkin)
                {
                    // The effect is instantiated only once, so calling Initialize again adds no
                    // duplicate.
                    if(particleController == null)
                    {
                        particleController = Instantiate((skin as ParticleSkin), vfxHolder.transform).GetComponent<ParticleController>();

                        // Every child in this entry's hierarchy whose name contains "Distortion"
                        // is hidden, not just children of the new effect.
                        foreach(Transform trans in GetComponentsInChildren<Transform>())
                        {
                            if(trans.name.Contains("Distortion"))
                            {
                                trans.gameObject.SetActive(false);
                            }
                        }
                    }

                    iconPlane.gameObject.SetActive(true);
                    Material iconMaterial = new Material(iconPlane.material);

                    // Without a skin icon the plane is hidden, but the plane still receives the
                    // new material.
                    Sprite imageSprite = PersistenceManager.FindSkinIcon(skin.source);
                    if(imageSprite != null)
                    {
                        iconMaterial.mainTexture = imageSprite.texture;
                    }
                    else
                    {
                        iconPlane.gameObject.SetActive(false);
                    }

                    iconPlane.material = iconMaterial;
                }
                else
                {
                    vfxHolder.gameObject.SetActive(false);
                    iconPlane.gameObject.SetActive(false);
                }
                
                // A monument supplies the tint, and useDarkColor picks its dark or light color.
                // Otherwise the source material's own color is reapplied to the copy.
                Monument monument = PersistenceManager.GetMonument(skin.source);
                if(monument != null)
                {
                    UpgradeMonument upgradeMonument = (UpgradeMonument)monument;

                    if(skin.useDarkColor)
                    {
                        ToonColor.Set(upgradeMonument.darkColor, cubeMaterial);
                    }
                    else
                    {
                        ToonColor.Set(upgradeMonument.lightColor, cubeMaterial);
                    }
                }
                else
                {
                    ToonColor.Set(new ToonColor(sourceMaterial), cubeMaterial);
                }

                cubeRenderer.material = cubeMaterial;
                

            }
            else
            {
                // Sound packs show a tinted icon instead of the cube. If no sprite is found, the
                // icon keeps its current sprite.
                Sprite imageSprite = PersistenceManager.FindSkinIcon(skin.source);
                if(imageSprite != null)
                {
                    soundIcon.GetComponent<Image>().sprite = imageSprite;
                }
                
                Monument monument = PersistenceManager.GetMonument(skin.source);
                if(monument != null)
                {
                    UpgradeMonument upgradeMonument = (UpgradeMonument)monument;

                    if(skin.useDarkColor)
                    {
                        speakerIcon.GetComponent<Image>().color = upgradeMonument.darkColor.baseColor;
                        soundIcon.GetComponent<Image>().color = upgradeMonument.darkColor.baseColor;
                    }
                    else
                    {
                        speakerIcon.GetComponent<Image>().color = upgradeMonument.lightColor.baseColor;
                        soundIcon.GetComponent<Image>().color = upgradeMonument.lightColor.baseColor;
                    }
                }
                speakerIcon.SetActive(true);
                soundIcon.SetActive(true);
                soundIconBackground.SetActive(true);
                cubeHolder.SetActive(false);
            }


            
            return;
        }
        else
        {
            // The locked view shows the placeholder icon and a hint keyed on source.
            icon.gameObject.SetActive(true);
            cubeHolder.gameObject.SetActive(false);

            if(skin is SoundSkin)
            {
                background.gameObject.SetActive(false);
            }
            if(skin.source == "Ending")
            {
                tooltipTrigger.SetText("??", "Unlocked by winning your first run.");
                
            }
            else if(skin.source.ContainsInsensitive("tier"))
            {
                // The rank number in the hint is parsed out of the source string.
                int tier = PersistenceManager.ParseStringToInt(skin.source);

                tooltipTrigger.SetText("??", "Unlocked by reaching Rank " + tier.ToString() + ".");
            }
            else
            {
                tooltipTrigger.SetText("??", "");
            }
        }
    }
    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // The hover sound plays for every entry, locked or not.
        SoundManager.instance.PlaySound(Sound.UI_HOVER);
    }
}
