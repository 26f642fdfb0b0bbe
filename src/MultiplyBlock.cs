/*
 * Adds the multiply sound and the smash sound to the base spawn animation.
 */
using UnityEngine;

public class MultiplyBlock : PurpleBlock
{
    public override void Start()
    {
        base.Start();
    }

    public override void PlaySpawnAnimation()
    {
        base.PlaySpawnAnimation();
        SoundManager.instance.PlaySound(Sound.MULTIPLY_TILE);
        SoundManager.instance.PlaySound(Sound.SMASH);
    }
}
