/*
 * Keeps the visible die in step with the computed face values and turns it to show each roll.
 * OnRoll stops the idle spin, stores the rolled face index and starts a short wait, after which
 * SnapToValue sets the rotation for that index and clears isRolling; UpdateMaterials reruns
 * whenever upgrades are added or removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DiceRoller : MonoBehaviour
{
	public bool isProp = true;

	public List<DiceFace> diceFaces = new List<DiceFace>();
    [HideInInspector] public bool isRolling = false;
    private int targetValue = 0; // Initial face

    public bool animateRotation = false;

    /// <summary>
    /// Values 1 to 19 use number materials indexed (value-1)%10 plus a tens overlay from 10 up, so
    /// 13 uses material index 2 with the overlay; 10 hides the number image and shows only the
    /// overlay, 20 and up or negatives show as text, and 0 shows nothing.
    /// </summary>
    public void UpdateMaterials() {
        foreach(DiceFace face in diceFaces) {
            // face.index is 1-based, hence the -1.
            int faceValue = GameManager.instance.diceManager.dices[0].GetCalculatedFaces()[face.index - 1];

            if (faceValue >= 20 || faceValue <= 0) {
                face.image.SetActive(false);
                face.image10.SetActive(false);
                if (faceValue == 0) {
                    face.text.gameObject.SetActive(false);
                } else {
                    face.text.gameObject.SetActive(true);
                    face.text.text = "" + faceValue;
                }
            } else {
                face.text.gameObject.SetActive(false);
                if (faceValue == 10) {
                    face.image.SetActive(false);
                } else {
                    face.image.SetActive(true);
                    face.image.GetComponent<MeshRenderer>().material = GameManager.instance.diceManager.diceFaceMaterials[(faceValue - 1) % 10];
                }
                if (faceValue > 9) {
                    face.image10.SetActive(true);
                } else {
                    face.image10.SetActive(false);
                }
            }

        }
    }


    public void OnNewUpgrade(Upgrade upgrade) {
        UpdateMaterials();
    }


    public void OnUpgradeRemoved(Upgrade upgrade) {
        UpdateMaterials();
    }



    public void Start() {
        GameEvents.instance.OnRoll += OnRoll;
        GameEvents.instance.OnNewUpgrade += OnNewUpgrade;
        GameEvents.instance.OnUpgradeRemoved += OnUpgradeRemoved;
        UpdateMaterials();
    }

    private void Update() {
        if (isRolling) {
            if (!animateRotation) {
                return;
            }
			transform.localRotation = Quaternion.RotateTowards(transform.localRotation, GetTargetRotation(), 0);
        }
    }

    private void RollDice(int target) {
        GetComponent<RotateObject>().EndRotation();
		isRolling = true;
        targetValue = target;
        StartCoroutine(RollingAnimation());
    }


    // Coroutine for rolling animation and timing
    private IEnumerator RollingAnimation() {
        float rollTime = 0.14f; // Adjust duration as needed
        float elapsedTime = 0f;

        // Adds frame times until they reach 0.14 s, so the snap happens on the first frame past
        // that.
        while (elapsedTime < rollTime) {
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Snap to final value after rolling
        SnapToValue();
    }

    // Method to get the target rotation based on the value
    private Quaternion GetTargetRotation() {
        Quaternion identity = Quaternion.identity;

        var parentQuat = transform.parent.localRotation;
		var subtrahendQuat = Quaternion.Euler(90f, -90f, 0f);
		Vector3 parentEuler = parentQuat.eulerAngles - subtrahendQuat.eulerAngles;

		Vector3 euler = Vector3.zero;

		parentEuler = new Vector3(parentEuler.x, parentEuler.y, 0f);

		// Maps face index to a rotation; indices outside 0 to 5 fall back to the same zero
		// rotation as index 0.
		if (targetValue == 0) {
			euler = new Vector3(0, 0, 0);

		} else if (targetValue == 1) {
			euler = new Vector3(0, 90, 0);
		} else if (targetValue == 5) {
			euler = new Vector3(0, 180, 0);
		} else if (targetValue == 4) {
			euler = new Vector3(0, 270, 0);
		} else if (targetValue == 3) {
			euler = new Vector3(90, 0, 0);
		} else if (targetValue == 2) {
			euler = new Vector3(-90, 0, 0);
		}



		// For a prop die, subtracts the parent's Euler angles measured from (90, -90, 0) with z
		// dropped, compensating for the parent's rotation relative to that rest pose.
		if (isProp) {
			euler = euler - parentEuler;
		}

		return Quaternion.Euler(euler);

    }

    // Method to snap the object to the final value
    private void SnapToValue() {
        transform.localRotation = GetTargetRotation();
        isRolling = false;
    }

	public void OnRoll(List<Tile> tiles, Dice dice, Roll roll) {

		RollDice(roll.faceIndex);

	}
}
