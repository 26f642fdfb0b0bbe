/*
 * Shows a normal tile's numeric value in a text colour chosen by tile type and animates its own
 * spawn from Start. The spawn picks one of three effects: a smash for high values, a
 * deduction-curse effect, or the plain spawn sound. The isSmashValue flag keeps the smash from
 * repeating.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[SelectionBase]
public class NormalBlock : Block
{
    public TextMeshPro valueText;
    public NormalTile normalTile;
    [HideInInspector] public bool textHasChanged;
    [HideInInspector] public bool isDeductionCurse = false;

    public bool testSmashParticles = false;
    public bool isSmashValue = false;

    public override void Start()
    {
        base.Start();

        if (GameManager.instance.monumentColorManager.GetTileTypeTextColorBehavior(normalTile.tileType).useBlackText)
        {
            SetTextColor(Color.black);
        }
        else
        {
            SetTextColor(Color.white);
        }

        // When textHasChanged is set, text written before Start is kept; otherwise the tile value
        // is shown.
        if (textHasChanged == false)
        {
            valueText.text = GetTile().value.ToString();
        }

        PlaySpawnAnimation();
    }

    public override void PlaySpawnAnimation()
    {
        base.PlaySpawnAnimation();

        RelicEntry deductionCurseRelic = GameManager.GetRelicEntry(RelicType.DEDUCTION_CURSE);

        if (GameManager.instance.blockManager.spawnParticleController != null)
        {
            Instantiate(GameManager.instance.blockManager.spawnParticleController, groundModel.transform).Play(false);
        }

        // A smash value, or the test flag, leads to a smash. Otherwise, an owned deduction curse
        // for this tile type with currentInt -1 plays its effect only for negative values and
        // plays nothing for other values. Every remaining case plays the plain spawn sound.
        if (GameManager.instance.blockManager.IsSmashValue(normalTile.value) || testSmashParticles)
        {
            if (testSmashParticles)
            {
                // Test mode smashes 22% of blocks at random and plays the plain spawn sound for
                // the rest.
                if (UnityEngine.Random.Range(0f, 1f) < 0.22f)
                {
                    PlaySmashAnimation();
                }
                else
                {
                    GameManager.instance.soundManager.PlaySound(Sound.BLOCK_SPAWN);
                }
            }
            else
            {
                PlaySmashAnimation();
            }
        }
        else
        {
            if (deductionCurseRelic != null && deductionCurseRelic.relic.tileType == normalTile.tileType && deductionCurseRelic.relic.currentInt == -1)
            {
                if (normalTile.value < 0)
                {
                    GameManager.instance.soundManager.PlaySound(Sound.DEDUCTION_CURSE);
                    Instantiate(GameManager.instance.blockManager.deductionCurseParticleController, groundModel.transform).Play(false);
                }
            }
            else
            {
                GameManager.instance.soundManager.PlaySound(Sound.BLOCK_SPAWN);
            }
        }
    }

    public void PlaySmashAnimation()
    {
        // The smash runs at most once per block; the event is raised before the flag is set.
        if (isSmashValue)
        {
            return;
        }

        GameEvents.instance.BlockSmash(this);

        isSmashValue = true;
        GameManager.instance.soundManager.PlaySound(Sound.SMASH);
        Instantiate(GameManager.instance.blockManager.smashParticleController, groundModel.transform).Play(false);
    }

    public override void SetTile(Tile tile)
    {
        normalTile = (NormalTile)tile;
    }

    public override Tile GetTile()
    {
        return normalTile;
    }

    public void SetTextColor(Color color)
    {
        valueText.color = color;
    }
}
