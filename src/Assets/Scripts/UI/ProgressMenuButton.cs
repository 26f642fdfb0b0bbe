/*
 * Menu button that, when it starts, fills its label from CalculateProgress on the achievements or
 * skins menu, picked by the menu string; any other string leaves the label unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ProgressMenuButton : MenuButton {
	public TextMeshProUGUI progressText;

    public string menu;

    public override void Start() {
        base.Start();

        if (menu == "Achievements") {
            progressText.text = MenuManager.instance.achievementsMenu.CalculateProgress();
        }
        else if (menu == "Skins") {
            progressText.text = MenuManager.instance.skinMenu.CalculateProgress();
        }
    }
}
