/*
 * Moves this object along z at half the camera's progress from a recorded start toward the parent
 * UpgradeMonument's starting point, keeping x and y.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    float startingPoint;
    float endingPoint;

    float cameraOffset;

    public void Start() {
        cameraOffset = GameManager.instance.monumentColorManager.cameraOffset;
        startingPoint = Camera.main.transform.position.z - cameraOffset;
        endingPoint = GetComponentInParent<UpgradeMonument>().startingPoint.transform.position.z;
    }

    public void Update() {
        // Worked example: start 0, end 20, camera 10 past its offset. The percentage is 0.5, so
        // the object sits at z 5.
        float currentPointPercentage = (Camera.main.transform.position.z - cameraOffset - startingPoint) / (endingPoint - startingPoint);
        float totalDistance = endingPoint - startingPoint;
        float newPositionZ = startingPoint + (totalDistance * currentPointPercentage / 2);
        transform.position = new Vector3(transform.position.x, transform.position.y, newPositionZ);
    }

    public void OnMonumentSpawned(Monument monument) {
        // Only UNACCESSIBLE upgrade monuments reset the start and end points.
        if (monument is UpgradeMonument upgradeMonument) {
            if (upgradeMonument.rarity == Rarity.UNACCESSIBLE) {
                startingPoint = Camera.main.transform.position.z - cameraOffset;
                endingPoint = upgradeMonument.startingPoint.transform.position.z;
            }
        }
    }
}
