/*
 * Lets a pickup's trigger collider lead back to the ThrowablePickup in its parents.
 */
using UnityEngine;

public class ThrowableTrigger : MonoBehaviour {
    private ThrowablePickup mOwner;

    public ThrowablePickup Owner {
        get { return mOwner; }
    }

    private void Awake() {
        mOwner = GetComponentInParent<ThrowablePickup>();
    }
}
