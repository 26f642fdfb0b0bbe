/*
 * Pause settings menu: opening freezes game time, hides tooltips, muffles music with a low-pass
 * filter and fades in a blur and the panel; closing reverses each step.
 */
using Nova;
using UnityEngine;

public class IngameSettingsMenu : SettingsMenu
{

    public GameObject settingsPanel;

    public UIBlock2D blurBackground;

    public override void Start()
    {
        base.Start();

        GameEvents.instance.OnPressTextButton += OnPressTextButton;
    }

    /// <summary>
    /// Resets the pressed text button's clicked flag so it does not stay in the clicked state.
    /// </summary>
    public void OnPressTextButton(TextButton textButton)
    {
        textButton.isClicked = false;
    }

    public override void Open()
    {
        if (isOpened)
        {
            return;
        }

        base.Open();

        // The fades below use setIgnoreTimeScale because timeScale 0 would otherwise freeze them.
        Time.timeScale = 0f;

        TooltipSystem.Hide();

        // A cutoff of 500 muffles music while paused; Close restores 22000, which leaves audible
        // frequencies untouched.
        MusicManager.instance.audioMixer.SetFloat("MusicLowPassSettings", 500f);

        // Cancelling first stops a half-finished opposite fade from overriding this one on a quick
        // reopen.
        LeanTween.cancel(settingsPanel);
        LeanTween.cancel(blurBackground.gameObject);

        blurBackground.gameObject.SetActive(true);

        LeanTween.value(blurBackground.gameObject, 0, 1, 0.3f).setOnUpdate((float value) =>
        {
            blurBackground.Color = new Color(1, 1, 1, value);
        }).setIgnoreTimeScale(true);

        settingsPanel.GetComponent<CanvasGroup>().LeanAlpha(1, 0.3f).setIgnoreTimeScale(true);

        settingsPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
        settingsPanel.GetComponent<CanvasGroup>().interactable = true;

    }

    public override void Close()
    {
        if (!isOpened)
        {
            return;
        }

        base.Close();

        Time.timeScale = 1f;

        LeanTween.cancel(settingsPanel);
        LeanTween.cancel(blurBackground.gameObject);

        MusicManager.instance.audioMixer.SetFloat("MusicLowPassSettings", 22000f);

        // The blur object is deactivated only after its fade-out finishes.
        LeanTween.value(blurBackground.gameObject, 1, 0, 0.3f).setOnUpdate((float value) =>
        {
            blurBackground.Color = new Color(1, 1, 1, value);
        }).setIgnoreTimeScale(true).setOnComplete(() =>
        {
            blurBackground.gameObject.SetActive(false);
        });

        settingsPanel.GetComponent<CanvasGroup>().LeanAlpha(0, 0.3f).setIgnoreTimeScale(true);

        settingsPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
        settingsPanel.GetComponent<CanvasGroup>().interactable = false;

    }


}
