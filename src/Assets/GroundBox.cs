/*
 * Moves terrain under newly spawned blocks. Each box listens for spawn events, and for a block in
 * its z range it raises or shifts the block's ground model, or sets the block itself to y = 0.
 * Single-block and reset boxes stop listening after one adjustment. Any box stops once a block
 * spawns more than 5 units past its far z edge. Start caches the collider that every check reads.
 */
using UnityEngine;

public class GroundBox : MonoBehaviour
{
    [HideInInspector]
    public Collider boxCollider;

    public bool isSingleBlock;
    private int singleBlockSequenceNumber;

    public bool push;
    public Vector3 pushDirection;

    public bool resetToGround;

    public void Start()
    {
        boxCollider = GetComponent<Collider>();
        GameEvents.instance.OnSpawnBlock += OnSpawnBlock;
        if (this.isSingleBlock)
        {
            // Divides z by 1.25 and rounds to get a sequence number, so a box at z = 5.0 targets
            // sequence 4, and one at z = 5.5 also rounds to 4.
            this.singleBlockSequenceNumber = Mathf.RoundToInt(transform.position.z / 1.25f);
        }
    }

    public void OnDisable()
    {
        GameEvents.instance.OnSpawnBlock -= OnSpawnBlock;
    }

    public void OnSpawnBlock(Block block)
    {
        // A block more than 5 units past the far edge ends listening for good; one more than 5
        // units short of the near edge is only skipped.
        if (block.transform.position.z > boxCollider.bounds.max.z + 5)
        {
            GameEvents.instance.OnSpawnBlock -= OnSpawnBlock;
            return;
        }

        if (block.transform.position.z < boxCollider.bounds.min.z - 5)
        {
            return;
        }

        if (isSingleBlock)
        {
            if (block.GetTile().sequenceNumber == this.singleBlockSequenceNumber)
            {
                SetNewPosition(block.groundModel);
                GameEvents.instance.OnSpawnBlock -= OnSpawnBlock;
            }
        }
        else
        {
            if (Collides(TransformBoundsToWorldSpace(block.GetComponentInChildren<BoxCollider>())))
            {
                if (resetToGround)
                {
                    block.transform.position = new Vector3(block.transform.position.x, 0f, block.transform.position.z);
                    GameEvents.instance.OnSpawnBlock -= OnSpawnBlock;
                    return;
                }
                SetNewPosition(block.groundModel);
            }
        }
    }

    public void SetNewPosition(GameObject groundModel)
    {
        // The offset is added, so each call stacks another rise equal to the top of this box's
        // collider; push replaces that rise with pushDirection.
        Vector3 newPos = new Vector3(0, boxCollider.bounds.max.y, 0);
        if (push)
        {
            newPos = pushDirection;
        }
        groundModel.transform.position += newPos;
    }

    public bool Collides(Bounds bounds)
    {
        return boxCollider.bounds.Intersects(bounds);
    }

    public Bounds TransformBoundsToWorldSpace(BoxCollider otherCollider)
    {
        Transform colliderTransform = otherCollider.transform;
        // Example: an unrotated collider of size (2, 2, 2) under a scale of 3 gives half-axes of
        // length 3, so the result is 6 units per side around the transformed center.
        Bounds bounds = new Bounds(otherCollider.center, otherCollider.size);
        Vector3 center = colliderTransform.TransformPoint(bounds.center);
        Vector3 extents = bounds.extents;
        Vector3 axisX = colliderTransform.TransformVector(extents.x, 0, 0);
        Vector3 axisY = colliderTransform.TransformVector(0, extents.y, 0);
        Vector3 axisZ = colliderTransform.TransformVector(0, 0, extents.z);
        Vector3 min = center - axisX - axisY - axisZ;
        Vector3 max = center + axisX + axisY + axisZ;
        return new Bounds(center, max - min);
    }
    public void OnTriggerEnter(Collider otherCollider)
    {
        if (isSingleBlock || push || resetToGround)
        {
            return;
        }

        Block block = otherCollider.gameObject.GetComponent<Block>();

        if (block == null)
        {
            // Falls back to the parents for colliders that sit on a child object.
            block = otherCollider.gameObject.GetComponentInParent<Block>();
        }

        if (block == null)
        {
            return;
        }
    }
}
