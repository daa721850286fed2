using UnityEngine;

/// <summary>
/// Tells the ObjectEventDispatcher of this object or of a parent when this object's trigger collider is entered or left.
/// </summary>
[RequireComponent(typeof(Collider))]
public class ColliderObserver : MonoBehaviour
{
    private ObjectEventDispatcher mObjectEventDispatcher;

    private ColliderTriggerEnterEvent mColliderTriggerEnterEvent = new ColliderTriggerEnterEvent();
    private ColliderTriggerExitEvent mColliderTriggerExitEvent = new ColliderTriggerExitEvent();

    private void Awake()
    {
        mObjectEventDispatcher = this.GetComponentInParentWithAssert<ObjectEventDispatcher>();
        mColliderTriggerEnterEvent.Sender = gameObject;
        mColliderTriggerExitEvent.Sender = gameObject;
    }

    private void OnTriggerEnter(Collider other)
    {
        mColliderTriggerEnterEvent.Collider = other;
        mObjectEventDispatcher.Dispatch(mColliderTriggerEnterEvent);
    }

    private void OnTriggerExit(Collider other)
    {
        mColliderTriggerExitEvent.Collider = other;
        mObjectEventDispatcher.Dispatch(mColliderTriggerExitEvent);
    }
}
