/*
 * Fires a UnityEvent when a Block enters this trigger, up to maxExecutions times. It also offers
 * helpers that act on a list of objects: showing or hiding them, switching their rigidbodies
 * between kinematic and simulated, and pushing them with a force. hideObjectsOnStart hides the
 * list in Awake, before Start runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EventBox : MonoBehaviour
{
    public int maxExecutions = 1;
    [HideInInspector]
    public int executions;
    [HideInInspector]
    public Collider boxCollider;
    public UnityEvent onHitEventBox;
    
    public bool hideObjectsOnStart;
    public bool flipRigidBodyDirection;
    public List<GameObject> activateObjects;
    public void Start() {
        boxCollider = GetComponent<Collider>();
    }

    public void Update() {
        // Dev hotkey H lets the listed objects' physics simulate.
        if (Input.GetKeyDown(KeyCode.H) && GameManager.instance.enableDevHotkeys)
        {
            EnableRigidBodies(true);
        }
    }

    public void Awake() {
        if (hideObjectsOnStart) SetGameObjects(false);
    }

    // When a block enters the trigger invoke the event
    public void OnTriggerEnter(Collider otherCollider) {
        if (executions >= maxExecutions) return;
        Block block = otherCollider.gameObject.GetComponent<Block>();
        // Also accepts colliders on a child of the block.
        if (block == null) block = otherCollider.gameObject.GetComponentInParent<Block>();
        if (block == null) {
            return;
        }
        // Only block hits count. Once executions reaches maxExecutions, later hits are ignored, so
        // the default of 1 fires once.
        executions++;
        onHitEventBox.Invoke();
    }

    public void SetGameObjects(bool state) {
        foreach (GameObject activateObject in activateObjects) {
            activateObject.SetActive(state);
        }
    }

    public void EnableRigidBodies(bool state) {
        foreach (GameObject activateObject in activateObjects) {
            List<Rigidbody> rigidbodies = new List<Rigidbody>(activateObject.GetComponentsInChildren<Rigidbody>());
            foreach (Rigidbody rb in rigidbodies) {
                // true makes the bodies simulated by clearing isKinematic, and false makes them
                // kinematic.
                rb.isKinematic = !state;
            }
            Rigidbody rootRB = activateObject.GetComponent<Rigidbody>();
            if (rootRB != null) {
                rootRB.isKinematic = !state;
            }
        }
    }

    public void AddForce(int force) {
        foreach (GameObject activateObject in activateObjects) {
            List<Rigidbody> rigidbodies = new List<Rigidbody>(activateObject.GetComponentsInChildren<Rigidbody>());
            // GetComponentsInChildren includes the root's own body, so it is removed here and
            // pushed once, after its children.
            rigidbodies.Remove(activateObject.GetComponent<Rigidbody>());
            foreach (Rigidbody rb in rigidbodies) {
                // flipRigidBodyDirection pushes along each body's local up instead of its forward.
                if (flipRigidBodyDirection) {
                    rb.AddForce(rb.transform.up * force);
                    continue;
                }
                rb.AddForce(rb.transform.forward * force);
            }
            Rigidbody rootRB = activateObject.GetComponent<Rigidbody>();
            if (rootRB != null) {
                if (flipRigidBodyDirection) {
                    rootRB.AddForce(rootRB.transform.up * force);
                    continue;
                }
                rootRB.AddForce(rootRB.transform.forward * force);
            }
        }
    }
}
