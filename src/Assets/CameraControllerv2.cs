/*
 * Drives the camera through Rigidbody velocity rather than tweens. Each frame that canMove is set,
 * MoveToLocation aims velocity at newPosition, scaled by speed and by how much of the distance
 * from startPosition is left. SetNewPosition picks the target and records the start point. The
 * GameEvents handlers decide when it is called, when movement starts and how fast it runs. Zoom
 * widens the orthographic size while the camera trails behind the newest block. Delayed calls on
 * this object mark pending moves, and cancelling them is how skips take effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraControllerv2 : MonoBehaviour
{
    public Camera mainCamera;

    public int consecutiveSkipCount;

    public float maxZ;
    public float offsetMaxZ = -13.52f;

    public float speed;
    
    public Rigidbody rb;

    public Vector3 newPosition;

    public Vector3 startPosition;

    public float originalSize = 4.3f;

    public bool canMove;
    public float currentDistancePercentage;
    public float currentDistance;

    public bool addPositionPerBlock;

    public bool blocksAreSpawning;

    public Vector3 actualLastPosition;

    public bool openingPortal;

    void Start()
    {
        addPositionPerBlock = true;
        rb = GetComponent<Rigidbody>();
        if (GameManager.instance.monumentManager.GetCurrentMonument() != null) {
            maxZ = GameManager.instance.monumentManager.GetCurrentMonument().GetAveragePathsPosition().z - offsetMaxZ;
        } else {
            maxZ = float.PositiveInfinity;
        }

        GameEvents.instance.OnSpawnBlock += OnSpawnBlock;
        GameEvents.instance.OnSpawnBlocks += OnSpawnBlocks;
        GameEvents.instance.OnSpawnBlocksFinished += OnSpawnBlocksFinished;
        GameEvents.instance.OnBlockActivated += OnBlockActivated;
        GameEvents.instance.OnMonumentSpawned += OnMonumentSpawned;
        GameEvents.instance.OnGenerateTiles += OnGenerateTiles;
        GameEvents.instance.OnWinGame += OnWinGame;
        GameEvents.instance.OnLoseGame += OnLoseGame;

    }

    /// <summary>
    /// Returns 1 for inputs below 0.5. Above that it maps x to 2x − 1 and returns 2 − sqrt(1 − x²),
    /// which rises from 1 to 2. For example, 0.75 becomes 0.5 and gives about 1.13.
    /// </summary>
    public float EaseInCirc(float x) {
        if (x < 0.5f) {
            return 1.0f;
        }
        x = x * 2 - 1;
        float _ = Mathf.Lerp(0.5f, 1.2f, x);
        return 2 - Mathf.Sqrt(1 - Mathf.Pow(x, 2));
    }

    public void SetNewPosition(Vector3 position) {
        newPosition = position;
        if (newPosition.z > maxZ) {
            newPosition.z = maxZ;
        }

        // The start point is taken when this is called, so MoveToLocation measures its ratio from
        // where the camera was when this target was set.
        startPosition = transform.position;
    }

    public void MoveToLocation() {
        // Both values are squared magnitudes, so the ratio compares squared distances rather than
        // plain distances.
        float totalDistance = (newPosition - startPosition).StripHeight().sqrMagnitude;
        currentDistance = (newPosition - transform.position).StripHeight().sqrMagnitude;
        currentDistancePercentage = currentDistance / totalDistance;

        // I have NO idea why it breaks without two checks
        if (currentDistancePercentage <= 0.0001f || totalDistance <= 0.0001f) {
            canMove = false;
            consecutiveSkipCount = 0;
            rb.velocity = Vector3.zero;
        } else {
            // Velocity is proportional to the remaining vector, so the camera slows as it closes
            // in. The EaseInCirc factor stays 1 until less than half of the squared distance is
            // left, then rises toward 2.
            rb.velocity = EaseInCirc(1f - currentDistancePercentage) * speed * (newPosition - transform.position);
            return;
        }
    }

    
    public bool IsFastSkipping() {
        return consecutiveSkipCount >= 1;
    }

    public void Update() {
        if (GameManager.instance.wonGame || GameManager.instance.lostGame) {
            return;
        }
        Zoom();
        if (canMove) {
            MoveToLocation();
        }
        if (GameManager.instance.uiManager.diceSelectionPanel.isSelecting) {
            return;
        }
        // Space during spawning cancels any delayed move on this object and goes back to following
        // each block at once.
        if (Input.GetKeyDown(KeyCode.Space) && blocksAreSpawning) {
            gameObject.LeanCancel();

            canMove = true;
            addPositionPerBlock = true;
            return;
        }
    }

    public void OnWinGame() {
        LeanTween.value(gameObject, Camera.main.orthographicSize, 4.2f, 2f).setOnUpdate((float val) => {
            Camera.main.orthographicSize = val;
        }).setEaseInOutSine();
        rb.velocity = Vector3.zero;
    }

    public void OnLoseGame(bool isSurrender) {
        rb.velocity = Vector3.zero;
    }

    public void Zoom() {
        float actualDistance = (actualLastPosition - transform.position).StripHeight().sqrMagnitude;
        // Zoom starts past a squared distance of 40 and reaches 8 at 390. For example, 215 gives a
        // factor of 0.5 and a target halfway between originalSize and 8. Mathf.Lerp clamps the
        // factor, so the target stays 8 beyond 390.
        float zoomFactor = (actualDistance - 40) / (350);
        float newZoom = Mathf.Lerp(originalSize, 8f, zoomFactor);
        if (actualDistance < 40) {
            newZoom = originalSize;
        }
        // Eases the actual size a fraction of the way each frame instead of snapping to the
        // target.
        float newLerpZoom = Mathf.Lerp(Camera.main.orthographicSize, newZoom, Time.deltaTime * 2f);
        Camera.main.orthographicSize = newLerpZoom;
    }

    public void OnMonumentSpawned(Monument monument) {
        // While a relic portal opens, the delayed call in OnBlockActivated sets maxZ itself after
        // 0.2 s.
        if (openingPortal) {
            // Hack fix, because of how async it is
            return;
        }
        maxZ = GameManager.instance.monumentManager.GetCurrentMonument().GetAveragePathsPosition().z - offsetMaxZ;
    }

    public void OnSpawnBlock(Block block) {
        actualLastPosition = block.transform.position;
        blocksAreSpawning = true;
        if (!addPositionPerBlock) return;
        SetNewPosition(block.transform.position);
    }

    public void OnBlockActivated(Block block) {
        if (!(block is YellowBlock)) return;
        // For a relic monument, movement pauses for 0.2 s. Then the new maxZ is read and the
        // camera heads for the block.
        if (GameManager.instance.monumentManager.GetCurrentMonument().rarity == Rarity.RELIC) {
            openingPortal = true;
            canMove = false;
            LeanTween.delayedCall(0.2f, () => {
                maxZ = GameManager.instance.monumentManager.GetCurrentMonument().GetAveragePathsPosition().z - offsetMaxZ;
                openingPortal = false;
                canMove = true;
                newPosition = block.transform.position;
            });
            return;
        }
        canMove = true;
        newPosition = block.transform.position;
    }


    public void OnGenerateTiles(List<Tile> tiles) {
    }

    public void OnSpawnBlocks(List<Block> blocks, Block lastBlock) {
        // currentDistance is the squared distance from the last MoveToLocation. If the camera is
        // within 3 of its target and still moving, this batch does not retarget block by block.
        if (currentDistance < 3 && canMove) {
            // Skip logic if the camera is at the previous block
            addPositionPerBlock = false;
            return;
        }

        // A tween still pending on this object, such as the 0.7 s delayed move from the last
        // batch, counts as a skip. It is cancelled, and the camera follows each new block at speed
        // 1.5.
        if (gameObject.LeanIsTweening()) {
            consecutiveSkipCount++;
            gameObject.LeanCancel();
            addPositionPerBlock = true;
            canMove = true;
            speed = 1.5f;
        } else if (IsFastSkipping()) {
            canMove = true;
            speed = 3f;
        }
        
    }

    public void OnSpawnBlocksFinished(List<Block> blocks, Block lastBlock, bool isGenerating) {
        blocksAreSpawning = false;

        Block newestBlock = blocks[blocks.Count - 1];
        // When the batch continues from a decision block, the camera goes straight to the newest
        // block at speed 1.5.
        if (lastBlock != null && lastBlock.isDecision) {
            gameObject.LeanCancel();
            canMove = true;
            speed = 1.5f;
            SetNewPosition(newestBlock.transform.position);
            return;
        }
        if (newestBlock.isDecision) {
            gameObject.LeanCancel();
            Vector3 averagePosition = GameManager.instance.monumentManager.GetCurrentMonument().GetAveragePathsPosition();
            canMove = true;
            SetNewPosition(averagePosition);
        } else if (!canMove || !addPositionPerBlock) {
            addPositionPerBlock = false;
            LeanTween.delayedCall(gameObject, 0.7f, () => {
                addPositionPerBlock = true;
                canMove = true;
                speed = 1.5f;
                SetNewPosition(newestBlock.transform.position);
            });
        }
    }
}
