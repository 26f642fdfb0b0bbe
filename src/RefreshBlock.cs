/*
 * On spawn, plays the refresh and smash sounds and spins the icon one full turn on x, from -90 to
 * -450 degrees over 0.8 s after a 0.1 s delay, with y and z fixed.
 */
using UnityEngine;

public class RefreshBlock : PurpleBlock
{
    public override void PlaySpawnAnimation()
    {
        base.PlaySpawnAnimation();
        SoundManager.instance.PlaySound(Sound.REFRESH_TILE);
        SoundManager.instance.PlaySound(Sound.SMASH);

        LeanTween.value(iconPlane, 0f, 1f, 0.8f)
            .setOnUpdate((float value) =>
            {
                iconPlane.transform.localEulerAngles = new Vector3(-90 + (-360 * value), 270, -90);
            }).setEaseOutBack().setDelay(0.1f);
    }
}
