using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The main menu's panels and overlays: credits, the first-start intro panel (audio, difficulty),
// the update and Japanese panels, the intro menu ("press any key"), the fade image, the tooltip.
public static partial class MenuScene
{
    static GameObject CreditsPanel(MenuManager menu, Transform canvas)
    {
        GameObject panel = Panel("Credits Panel", canvas, false, true);
        panel.GetComponent<CanvasGroup>().alpha = 0;
        UI.Text("Title", panel.transform, "Credits");
        UI.Button("Back Button", panel.transform, menu.CloseCreditsPanel);
        return panel;
    }

    // Shown at the first start: the audio panel's Continue Button leads to the difficulty panel,
    // whose buttons store the difficulty and show the main menu.
    static void IntroPanel(MenuManager menu, Transform canvas)
    {
        GameObject panel = Panel("Intro Panel", canvas, false);
        menu.introPanel = panel;

        GameObject audioPanel = Panel("Audio Panel", panel.transform, true, true);
        menu.introAudioPanel = audioPanel;
        UI.Text("Text", audioPanel.transform, "This game is best played with sound.");
        Button continueButton = UI.Button("Continue Button", audioPanel.transform, menu.PressAudioButton);
        continueButton.gameObject.AddComponent<CanvasGroup>();
        menu.continueButton = continueButton.gameObject;

        GameObject difficultyPanel = Panel("Difficulty Panel", panel.transform, false, true);
        menu.introDifficultyPanel = difficultyPanel;
        UI.Text("Text", difficultyPanel.transform, "Choose your difficulty.");
        Button casual = UI.Button("Casual Button", difficultyPanel.transform, () => menu.PressDifficultyButton((int)Difficulty.CASUAL));
        UI.Text("Text", casual.transform, "Casual");
        Button normal = UI.Button("Normal Button", difficultyPanel.transform, () => menu.PressDifficultyButton((int)Difficulty.NORMAL));
        UI.Text("Text", normal.transform, "Normal");
    }

    static UpdatePanel UpdatePanel(Transform canvas)
    {
        GameObject panelObject = Panel("Update Panel", canvas, false, true);
        UpdatePanel panel = panelObject.AddComponent<UpdatePanel>();
        UI.Text("Title", panelObject.transform, "Update 1.1");
        UI.Button("Close Button", panelObject.transform, panel.Close);
        return panel;
    }

    static JapanesePanel JapanesePanel(Transform canvas)
    {
        GameObject panelObject = Panel("Japanese Panel", canvas, false, true);
        JapanesePanel panel = panelObject.AddComponent<JapanesePanel>();
        UI.Text("Title", panelObject.transform, "日本語に対応しました");
        UI.Button("Close Button", panelObject.transform, panel.Close);
        return panel;
    }

    // The "press any key" screen over everything, opened by MenuManager.Start.
    static void IntroMenu(MenuManager menu, Transform canvas)
    {
        GameObject introMenu = Panel("Intro Menu", canvas, false, true);
        menu.introMenu = introMenu;
        Transform t = introMenu.transform;
        menu.introBackground = UI.Image("Intro Background", t).gameObject;
        menu.introLines = UI.Image("Intro Lines", t).gameObject;
        menu.introBlocks = UI.Image("Intro Blocks", t).gameObject;
        menu.introLogo = UI.Image("Intro Logo", t).gameObject;
        menu.introLogo.AddComponent<CanvasGroup>();
        menu.introText = UI.Text("Intro Text", t, "Press any key").gameObject;
        menu.introText.AddComponent<CanvasGroup>();
    }

    // The swipe that covers the screen between menus.
    static GameObject FadeImage(Transform canvas)
    {
        Image image = UI.Image("Fade Image", canvas);
        image.fillMethod = Image.FillMethod.Radial90;
        image.fillAmount = 0;
        image.gameObject.SetActive(false);
        return image.gameObject;
    }

    static void TooltipSystem(Transform canvas, Camera camera)
    {
        GameObject systemObject = Panel("Tooltip System", canvas);
        TooltipSystem system = systemObject.AddComponent<TooltipSystem>();
        GameObject tooltipObject = Panel("Tooltip", systemObject.transform, true, true);
        Tooltip tooltip = tooltipObject.AddComponent<Tooltip>();
        tooltip.headerField = UI.Text("Header", tooltipObject.transform);
        tooltip.contentField = UI.Text("Content", tooltipObject.transform);
        tooltip.layoutElement = tooltipObject.AddComponent<LayoutElement>();
        tooltip.layoutElement.preferredWidth = 300;
        tooltip.chararacterWrapLimit = 40;
        tooltip.canvasCamera = camera;
        system.tooltip = tooltip;
    }
}
