/*
 * Starts with the icon hidden and, on spawn, scales it by scaleCurve times 0.2 over 1.7 s.
 */
using UnityEngine;

public class EnergyBlock : PurpleBlock
{
    public AnimationCurve scaleCurve;

    public override void Start()
    {
        base.Start();
        // base.Start has already started the spawn tween through PlaySpawnAnimation, so this zero
        // scale lasts only until the tween's first update.
        iconPlane.transform.localScale = new Vector3(0f, 0f, 0f);
    }

    public override void PlaySpawnAnimation()
    {
        base.PlaySpawnAnimation();

        LeanTween.value(iconPlane, 0f, 1f, 1.7f)
            .setOnUpdate((float value) =>
            {
                float scaleValue = scaleCurve.Evaluate(value) * 0.2f;
                iconPlane.transform.localScale = Vector3.one * scaleValue;
            }).setEaseOutBack();
    }
}
