/*
 * Lets the hook body fly freely until it touches something. On the first collision-stay it is
 * marked stuck and all its position and rotation axes are frozen, and it never releases itself.
 */
using UnityEngine;

public class GrappleAttachment : MonoBehaviour {

    public bool CollisionStuck;

    public float ThrowForce = 20;

    void Start() {
        gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
    }

    void Update() {
    }

    void OnCollisionStay() {
        CollisionStuck = true;
        gameObject.GetComponent<Rigidbody>().constraints = (RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ);
    }
}
