/*
 * Builds parts of the main menu in code with the UI helpers and wires them to MenuManager. Each
 * builder creates its objects under the given canvas, stores the pieces MenuManager later drives
 * in MenuManager's fields, and binds button clicks to MenuManager methods or to the new panel's
 * Close. UpdatePanel and JapanesePanel add their own components and return them to the caller;
 * CreditsPanel returns the credits object, and FadeImage returns the fade object, inactive.
 */
using UnityEngine;
using UnityEngine.UI;

// The main menu's panels and overlays.
public static partial class MenuScene
{
    static GameObject CreditsPanel(MenuManager menu, Transform canvas)
    {
        CanvasGroup panel = UI.Group("Credits Panel", canvas, false);
        panel.alpha = 0;
        UI.Text("Title", panel.transform, "Credits");
        UI.Button("Back Button", panel.transform, menu.CloseCreditsPanel);
        return panel.gameObject;
    }

    // Shown at the first start: the audio panel, then the difficulty panel.
    static void IntroPanel(MenuManager menu, Transform canvas)
    {
        GameObject panel = UI.Rect("Intro Panel", canvas, false);
        menu.introPanel = panel;

        GameObject audioPanel = UI.Group("Audio Panel", panel.transform).gameObject;
        menu.introAudioPanel = audioPanel;
        UI.Text("Text", audioPanel.transform, "This game is best played with sound.");
        Button continueButton = UI.Button("Continue Button", audioPanel.transform, menu.PressAudioButton);
        // LeanAlpha on a GameObject reads its CanvasGroup, so this component is what lets the
        // whole button be faded as one.
        continueButton.gameObject.AddComponent<CanvasGroup>();
        menu.continueButton = continueButton.gameObject;

        GameObject difficultyPanel = UI.Group("Difficulty Panel", panel.transform, false).gameObject;
        menu.introDifficultyPanel = difficultyPanel;
        UI.Text("Text", difficultyPanel.transform, "Choose your difficulty.");
        // CASUAL equals EASY, so this button passes 0 and the Normal button passes 1 to
        // PressDifficultyButton.
        Button casual = UI.Button("Casual Button", difficultyPanel.transform, () => menu.PressDifficultyButton((int)Difficulty.CASUAL));
        UI.Text("Text", casual.transform, "Casual");
        Button normal = UI.Button("Normal Button", difficultyPanel.transform, () => menu.PressDifficultyButton((int)Difficulty.NORMAL));
        UI.Text("Text", normal.transform, "Normal");
    }

    static UpdatePanel UpdatePanel(Transform canvas)
    {
        UpdatePanel panel = UI.Group("Update Panel", canvas, false).gameObject.AddComponent<UpdatePanel>();
        UI.Text("Title", panel.transform, "Update 1.1");
        UI.Button("Close Button", panel.transform, panel.Close);
        return panel;
    }

    static JapanesePanel JapanesePanel(Transform canvas)
    {
        JapanesePanel panel = UI.Group("Japanese Panel", canvas, false).gameObject.AddComponent<JapanesePanel>();
        UI.Text("Title", panel.transform, "日本語に対応しました");
        UI.Button("Close Button", panel.transform, panel.Close);
        return panel;
    }

    // The "press any key" screen over everything, opened by MenuManager.Start.
    static void IntroMenu(MenuManager menu, Transform canvas)
    {
        // Layers are created in drawing order, since later UI siblings draw on top: background,
        // lines, blocks, logo, then the text.
        GameObject introMenu = UI.Group("Intro Menu", canvas, false).gameObject;
        menu.introMenu = introMenu;
        Transform t = introMenu.transform;
        menu.introBackground = UI.Image("Intro Background", t).gameObject;
        menu.introLines = UI.Image("Intro Lines", t).gameObject;
        menu.introBlocks = UI.Image("Intro Blocks", t).gameObject;
        menu.introLogo = UI.Image("Intro Logo", t).gameObject;
        // Gives the logo a CanvasGroup so it can be faded with LeanAlpha, which looks that
        // component up.
        menu.introLogo.AddComponent<CanvasGroup>();
        menu.introText = UI.GroupText("Intro Text", t, "Press any key").gameObject;
    }

    // The swipe that covers the screen between menus.
    static GameObject FadeImage(Transform canvas)
    {
        Image image = UI.Image("Fade Image", canvas);
        // A Radial90 filled image covers nothing at fillAmount 0 and its whole rect at 1, so the
        // swipe is driven by fillAmount alone.
        image.type = Image.Type.Filled;
        image.fillMethod = Image.FillMethod.Radial90;
        image.fillAmount = 0;
        image.gameObject.SetActive(false);
        return image.gameObject;
    }
}
