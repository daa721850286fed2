/*
 * Shows this object only while the player is inside a trigger area. It listens on its own object
 * event dispatcher for the enter and exit events that a TriggerAreaObserver dispatches, and
 * activates or deactivates the whole object in response. Subscriptions are made in Awake and
 * dropped only in OnDestroy, so events still arrive while the object is inactive.
 */
using UnityEngine;

public class ToggleEnableOnTriggerAreaEvent : MonoBehaviour {
    public bool ResetToStartStateOnEnable = true;

    private ObjectEventDispatcher mObjectEventDispatcher;
    private TriggerAreaObserver mTriggerAreaObserver;
    private ObjectStateCacheStart[] mObjectStateCacheStarts;

    private void Awake() {
        mObjectEventDispatcher = GetComponent<ObjectEventDispatcher>();
        mTriggerAreaObserver = GetComponentInChildren<TriggerAreaObserver>();
        mObjectStateCacheStarts = this.GetComponentsInChildrenStopAtThisComponentType<ObjectStateCacheStart>(true);
        mObjectEventDispatcher.Subscribe<TriggerAreaEnterEvent>(OnTriggerAreaEnter);
        mObjectEventDispatcher.Subscribe<TriggerAreaExitEvent>(OnTriggerAreaExit);
    }

    private void Start() {
        if (mTriggerAreaObserver.Trigger) {
            if (!mTriggerAreaObserver.Trigger.IsPlayerInside) {
                // The object starts hidden unless the player is already inside. The
                // GameObjectDataCache start state is refreshed afterwards either way.
                gameObject.SetActive(false);
            }
            GameObjectDataCache cache = GetComponent<GameObjectDataCache>();
            if (cache) {
                cache.UpdateStartState();
            }
        }
    }

    private void OnDestroy() {
        UnsubscribeEvents();
    }

    public void OnTriggerAreaEnter(TriggerAreaEnterEvent eventParams) {
        // Restores every ObjectStateCacheStart below this object before reactivating it, so the
        // children reappear in their start state.
        if (ResetToStartStateOnEnable) {
            for (int i = 0; i < mObjectStateCacheStarts.Length; ++i) {
                mObjectStateCacheStarts[i].ResetToStartState();
            }
        }
        gameObject.SetActive(true);
    }

    public void OnTriggerAreaExit(TriggerAreaExitEvent eventParams) {
        gameObject.SetActive(false);
    }

    private void UnsubscribeEvents() {
        mObjectEventDispatcher.Unsubscribe<TriggerAreaEnterEvent>(OnTriggerAreaEnter);
        mObjectEventDispatcher.Unsubscribe<TriggerAreaExitEvent>(OnTriggerAreaExit);
    }
}
