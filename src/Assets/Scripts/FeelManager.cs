/*
 * Plays screen feedback for game events: Feel camera-shake players on big rolls and relic choices,
 * and LeanTween fades of the post-processing vignette. Start subscribes to the events and fetches
 * the vignette, bloom and lens distortion overrides from the volume profile. Tweens keyed on this
 * object drive the vignette, while those keyed on leanSmash are also cancelled whenever a relic
 * choice starts or ends.
 */
using MoreMountains.Feedbacks;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class FeelManager : MonoBehaviour
{
    void Start()
    {
        GameEvents.instance.OnRoll += OnRoll;
        GameEvents.instance.OnSpawnBlocksFinished += OnSpawnBlocksFinished;
        GameEvents.instance.OnBlockActivated += OnBlockActivated;
        GameEvents.instance.OnBlockSmash += OnBlockSmash;

        volume.profile.TryGet(out vignette);
        volume.profile.TryGet(out bloom);
        volume.profile.TryGet(out lensDistortion);
    }

    public MMF_Player rollPlayer;
    public MMF_Player roll20Player;
    public MMF_Player chooseRelicPlayer;
    public MMF_Player chooseRelicEndPlayer;
    public AnimationCurve rollCurve;

    private UnityEngine.Rendering.Universal.Vignette vignette;
    private UnityEngine.Rendering.Universal.Bloom bloom;
    private UnityEngine.Rendering.Universal.LensDistortion lensDistortion;
    public Volume volume;

    public GameObject leanSmash;

    /// <summary>
    /// Both relic-choice players shake with amplitude 4 when the screen shake setting is on and 0
    /// when off; called right before either plays.
    /// </summary>
    public void UpdateScreenShakeAmount() {
        if (SettingsData.screenShake) {
            chooseRelicPlayer.GetFeedbackOfType<MMF_CameraShake>().CameraShakeProperties.Amplitude = 4f;
            chooseRelicEndPlayer.GetFeedbackOfType<MMF_CameraShake>().CameraShakeProperties.Amplitude = 4f;
        } else {
            chooseRelicPlayer.GetFeedbackOfType<MMF_CameraShake>().CameraShakeProperties.Amplitude = 0f;
            chooseRelicEndPlayer.GetFeedbackOfType<MMF_CameraShake>().CameraShakeProperties.Amplitude = 0f;
        }
    }
    
    

    public void OnSpawnBlocksFinished(List<Block> blocks, Block lastBlock, bool isGenerating) {
        // Reacts only when the last spawned block is a choosable YellowBlock: other players stop,
        // the choose-relic feedback starts and the vignette fades from 0 to 0.3 over one second.
        if(blocks[blocks.Count - 1].canBeChosen && blocks[blocks.Count - 1] is YellowBlock) {
            UpdateScreenShakeAmount();
            LeanTween.cancel(leanSmash);

            roll20Player.StopFeedbacks();
            rollPlayer.StopFeedbacks();
            chooseRelicPlayer.StopFeedbacks();
            chooseRelicPlayer.PlayFeedbacks();
            LeanTween.cancel(gameObject);
            LeanTween.value(gameObject, 0f, 0.3f, 1f).setOnUpdate((float val) => {
                vignette.intensity.value = val;
            });
        }
    }

    public void OnBlockSmash(NormalBlock normalBlock) {
        // Does nothing while a vignette fade on this object is running.
        if (LeanTween.isTweening(gameObject)) {
            return;
        }

        LeanTween.cancel(leanSmash);
        float initial = bloom.intensity.value/0.1f;
        LeanTween.value(leanSmash, initial, 1f, 0.2f).setOnUpdate((float val) => {
        }).setEaseInOutSine().setOnComplete(() => {
            LeanTween.value(leanSmash, 1f, 0f, 0.2f).setOnUpdate((float val) => {
            }).setEaseInOutSine();
        });
    }

    public void OnBlockActivated(Block block) {

        if (block is YellowBlock) {
            UpdateScreenShakeAmount();
            LeanTween.cancel(leanSmash);
            // Switches the choose-relic looper off so its loop ends, plays the end feedback, and
            // turns the looper back on after 4 seconds for the next choice; the vignette then
            // fades from its current value to 0.
            chooseRelicPlayer.GetFeedbackOfType<MMF_Looper>().Active = false;
            chooseRelicEndPlayer.PlayFeedbacks();
            LeanTween.delayedCall(4f, () => {
                chooseRelicPlayer.GetFeedbackOfType<MMF_Looper>().Active = true;
            });
            LeanTween.cancel(gameObject);

            float initial = vignette.intensity.value;
            LeanTween.value(gameObject, initial, 0f, 1f).setOnUpdate((float val) => {
                vignette.intensity.value = val;
            });
        }
    }

    public void OnRoll(List<Tile> tiles, Dice dice, Roll roll) {

        if (roll.value < 6) {
            return;
        }

        if (!SettingsData.screenShake) {
            return;
        }

        if (roll.value == 20) {

            roll20Player.StopFeedbacks();
            roll20Player.PlayFeedbacks();
            return;
        }

        // Maps rolls 6..19 through the curve at value/20: roll 10 evaluates at 0.5, and a curve
        // result of 0.5 gives a 0.35 s shake, amplitude 4, frequency 8; Mathf.Lerp clamps its
        // factor to 0..1.
        float percentage = rollCurve.Evaluate((float)roll.value / 20f);

        rollPlayer.StopFeedbacks();
        rollPlayer.GetFeedbackOfType<MMF_CameraShake>().CameraShakeProperties.Duration = Mathf.Lerp(0.2f, 0.5f, percentage);
        rollPlayer.GetFeedbackOfType<MMF_CameraShake>().CameraShakeProperties.Amplitude = Mathf.Lerp(2f, 6f, percentage);
        rollPlayer.GetFeedbackOfType<MMF_CameraShake>().CameraShakeProperties.Frequency = Mathf.Lerp(3f, 13f, percentage);
        rollPlayer.PlayFeedbacks();
    }
}
