/*
 * Computes each die face's current value from the base faces and the player's unlocked upgrades,
 * and picks a face per roll, returning its index and value as a Roll. A roll first consumes any
 * scripted debug face sequence, then may be overridden by the ROLL_20 relic, and otherwise picks a
 * uniformly random face.
 */
using System.Collections.Generic;
using UnityEngine;

public class Roll {
    public int value;
    public int faceIndex;

    public Roll(int faceIndex, int value) {
        this.faceIndex = faceIndex;
        this.value = value;
    }
}
public class Dice : MonoBehaviour
{
    public List<int> originalFaces = new List<int> { 
        1, 
        2, 
        3, 
        4, 
        5,
        6
    };

    public List<int> debugFaces = new List<int> {

    };
    public int debugIndex = -1;

    public bool debug20 = false;


    /// <summary>
    /// Applies every additive upgrade in one pass before any multiplier in a second, so unlock
    /// order never matters: face 3 with +2 and x2 gives (3+2)*2 = 10; upgrade values are truncated
    /// to int.
    /// </summary>
    public List<int> GetCalculatedFaces() {

        List<int> faces = new List<int>();

        foreach (int face in originalFaces) {
            faces.Add(face);
        }

        foreach (Upgrade upgrade in GameManager.instance.upgradeManager.unlockedUpgrades) {
            if (upgrade.upgradeType == UpgradeType.DICE_ADD) {
                // currentInt is the chosen face number, 1-based, and -1 means no face has been
                // picked yet, so the upgrade adds nothing.
                if(upgrade.currentInt != -1) {
                    faces[upgrade.currentInt - 1] += (int)upgrade.value;
                }
            }

            if(upgrade.upgradeType == UpgradeType.DICE_ADD_ALL) {
                for(int i = 0; i < faces.Count; i++) {
                    faces[i] += (int)upgrade.value;
                }
            }
        }

        foreach (Upgrade upgrade in GameManager.instance.upgradeManager.unlockedUpgrades) {
            if(upgrade.upgradeType == UpgradeType.DICE_MULTIPLY) {
                for (int i = 0; i < faces.Count; i++) {
                    faces[i] *= (int)upgrade.value;
                }
            }
        }

        return faces;
    }

    public void Update() {
        if(Input.GetKeyDown(KeyCode.T) && GameManager.instance.enableDevHotkeys) {
            debug20 = true;
        }
    }


    public Roll RollDice() {
        RelicEntry roll20Relic = GameManager.GetRelicEntry(RelicType.ROLL_20);

        List<int> faces = GetCalculatedFaces();

        if (debugIndex != -2 && debugFaces.Count > 0 && debugIndex < debugFaces.Count - 1) {
            debugIndex++;
            Debug.Log(debugIndex - debugFaces.Count);
            return new Roll(debugFaces[debugIndex], faces[debugFaces[debugIndex]]);
        }

        if (roll20Relic != null) {
            float probability = roll20Relic.GetProbability();
            // Range(0, 100) yields 0..99, so a probability of 0.25 hits on 0..24, a 25% chance;
            // the flag set by the T hotkey forces a hit.
            if (UnityEngine.Random.Range(0, 100) < probability * 100f || debug20) {
                // Finds the highest face, keeping the first on ties; the roll shows that face but
                // takes the relic's value instead of the face's.
                int highestFaceIndex = 0;
                for (int i = 0; i < faces.Count; i++) {
                    if (faces[i] > faces[highestFaceIndex]) {
                        highestFaceIndex = i;
                    }
                }
                if (debug20) {
                    debug20 = false;
                    roll20Relic.Trigger();
                    return new Roll(highestFaceIndex, (int)roll20Relic.GetValue());
                }
                roll20Relic.Trigger();
                return new Roll(highestFaceIndex, (int)roll20Relic.GetValue());
            }
        }

        int faceIndex = UnityEngine.Random.Range(0, faces.Count);
        
        return new Roll(faceIndex, faces[faceIndex]);
    }
}
