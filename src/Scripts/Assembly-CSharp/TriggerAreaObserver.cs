/*
 * Connects a TriggerArea to an object event dispatcher, turning the area's enter and exit
 * callbacks into TriggerAreaEnterEvent and TriggerAreaExitEvent. It subscribes in Awake if Trigger
 * is set, falling back to its own dispatcher when none is assigned, and unsubscribes immediately
 * on destroy.
 */
using UnityEngine;

public class TriggerAreaObserver : MonoBehaviour, ITriggerObserver {
    public ObjectEventDispatcher ObjEventDispatcher;
    public TriggerArea Trigger;

    private void Awake() {
        if (!ObjEventDispatcher) {
            ObjEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        }

        Subscribe();
    }

    private void OnDestroy() {
        Unsubscribe(true);
    }

    public void OnTriggerAreaEnter() {
        ObjEventDispatcher.Dispatch<TriggerAreaEnterEvent>();
    }

    public void OnTriggerAreaExit() {
        ObjEventDispatcher.Dispatch<TriggerAreaExitEvent>();
    }

    public void Unsubscribe(bool immediate) {
        if (Trigger) {
            Trigger.Unsubscribe(this, immediate);
        }
    }

    public void Subscribe() {
        if (Trigger) {
            Trigger.Subscribe(this);
        }
    }
}
