/*
 * Moves the camera toward block positions as blocks spawn and activate. Each move is a LeanTween
 * from where the camera is now to the target plus the offset recorded in Start, with z capped at
 * maxZ. The GameEvents handlers pick one of three outcomes: a tween right away, a tween delayed on
 * delayCancel, or no move. consecutiveSkipCount counts moves that interrupt a pending or running
 * tween and shortens the tweens that follow. Update sets it back to zero once nothing is tweening.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Added to the current monument's average path z to form maxZ, so the cap sits 13.52 units
    /// below that average.
    /// </summary>
    private float offsetMaxZ = -13.52f;
    private Camera mainCamera;
    private Vector3 offset;
    public GameObject delayCancel;

    public int consecutiveSkipCount;

    public float maxZ;

    void Start()
    {
        if (GameManager.instance.monumentManager.GetCurrentMonument() != null) {
            maxZ = GameManager.instance.monumentManager.GetCurrentMonument().GetAveragePathsPosition().z + offsetMaxZ;
        } else {
            maxZ = float.PositiveInfinity;
        }

        mainCamera = GetComponent<Camera>();
        offset = mainCamera.transform.position;

        GameEvents.instance.OnSpawnBlock += OnSpawnBlock;
        GameEvents.instance.OnSpawnBlocksFinished += OnSpawnBlocksFinished;
        GameEvents.instance.OnBlockActivated += OnBlockActivated;
        GameEvents.instance.OnMonumentSpawned += OnMonumentSpawned;
    }

    public Vector3 GetCameraVectorPosition(Vector3 position) {
        return position + offset;
    }

    public void MoveToPosition(Vector3 position, float time) {
        Vector3 newPosition = GetCameraVectorPosition(position);
        Vector3 oldPosition = mainCamera.transform.position;
        if (newPosition.z > maxZ) {
            newPosition.z = maxZ;
        }
        // Any running camera tween is cancelled first. The new tween starts from the camera's
        // current position, so an interrupted move carries on from wherever it stopped.
        mainCamera.gameObject.LeanCancel();
        LeanTween.value(mainCamera.gameObject, 0f, 1f, time).setOnUpdate((float value) => {
            mainCamera.transform.position = Vector3.Lerp(oldPosition, newPosition, value);
        }).setEase(LeanTweenType.easeInOutSine);
    }

    
    public bool IsFastSkipping() {
        return consecutiveSkipCount >= 2;
    }

    public void Update() {
        if (!mainCamera.gameObject.LeanIsTweening() && !delayCancel.LeanIsTweening()) {
            consecutiveSkipCount = 0;
        }
    }

    public void MoveToPositionDelayed(Vector3 position, float delay) {
        // A request made while a delayed call or a camera tween is still running counts as a skip.
        // It cancels the delay and tweens at once, in 0.4 s instead of 0.6 s once two skips have
        // already happened in a row.
        if (delayCancel.LeanIsTweening() || mainCamera.gameObject.LeanIsTweening()) {
            delayCancel.LeanCancel();
            if (IsFastSkipping()) {
                MoveToPosition(position, 0.4f);
            } else {
                MoveToPosition(position, 0.6f);
            }
            consecutiveSkipCount++;
        } else {
            LeanTween.delayedCall(delayCancel, delay, () => {
                MoveToPosition(position, 0.6f);
            });
        }
    }

    public void OnMonumentSpawned(Monument monument) {
        maxZ = GameManager.instance.monumentManager.GetCurrentMonument().GetAveragePathsPosition().z + offsetMaxZ;
    }

    public void OnSpawnBlock(Block block) {
        // From the third consecutive skip, each spawned block gets its own 0.35 s move.
        // OnSpawnBlocksFinished then returns early instead of adding a final move.
        if (consecutiveSkipCount >= 3) {
            MoveToPosition(block.transform.position, 0.35f);
        }
    }

    public void OnBlockActivated(Block block) {
        if (block is YellowBlock) {
            MoveToPositionDelayed(block.transform.position, 0f);
        }
    }

    public void OnSpawnBlocksFinished(List<Block> blocks, Block lastBlock, bool isGenerating) {
        if (consecutiveSkipCount >= 3) {
            return;
        }
        if (blocks[blocks.Count - 1].isDecision) {
            Vector3 averagePosition = GameManager.instance.monumentManager.GetCurrentMonument().GetAveragePathsPosition();
            MoveToPosition(averagePosition, 0.6f);
        } else {
            MoveToPositionDelayed(blocks[blocks.Count - 1].transform.position, 0.7f);
        }
    }
}
