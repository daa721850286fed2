/*
 * Blocker under a door with NoEntry that closes it after use. Start subscribes to door exit and
 * enable events, then hides the object and records that hidden state as the start state when a
 * GameObjectDataCache is present. An exit event for the parent door shows the blocker and fires
 * the close trigger. An enable event hides it and stops its animator. Events for other doors, or
 * for doors without NoEntry, are ignored.
 */
using UnityEngine;

[RequireComponent(typeof (Animator))]
public class DoorDisabler : MonoBehaviour, IResettable
{
    public string CloseTrigger;
    public string ClosedBool;

    private Door mDoor;
    private Animator mAnimator;

    private int mCloseTriggerHash;
    private int mClosedBoolHash;

    private void Awake()
    {
        mDoor = this.GetComponentInParentWithAssert<Door>();
        mAnimator = this.GetComponentWithAssert<Animator>();

        mCloseTriggerHash = Animator.StringToHash(CloseTrigger);
        mClosedBoolHash = Animator.StringToHash(ClosedBool);
    }

    void Start()
    {
        EventDispatcher<DoorExitEvent>.Subscribe(new EventDispatcher<DoorExitEvent>.EventCallback(OnDoorExitEvent));
        EventDispatcher<DoorEnableEvent>.Subscribe(new EventDispatcher<DoorEnableEvent>.EventCallback(OnDoorEnableEvent));

        // Hiding comes after subscribing, and the subscriptions last until OnDestroy, so the
        // handlers can reactivate this object.
        gameObject.SetActive(false);

        GameObjectDataCache dataCache = GetComponent<GameObjectDataCache>();
        if (dataCache)
        {
            dataCache.UpdateStartState();
        }
    }

    void OnDestroy()
    {
        EventDispatcher<DoorExitEvent>.Unsubscribe(new EventDispatcher<DoorExitEvent>.EventCallback(OnDoorExitEvent));
        EventDispatcher<DoorEnableEvent>.Unsubscribe(new EventDispatcher<DoorEnableEvent>.EventCallback(OnDoorEnableEvent));
    }

    private void OnDoorExitEvent(DoorExitEvent exitEvent)
    {
        if (exitEvent.Door == mDoor && mDoor.NoEntry)
        {
            DisableDoor();
        }
    }

    private void OnDoorEnableEvent(DoorEnableEvent enableEvent)
    {
        if (enableEvent.Door == mDoor && mDoor.NoEntry)
        {
            EnableDoor();
        }
    }

    /// <summary>
    /// Acts only while hidden, so repeated exit events do not restart the close animation.
    /// </summary>
    public void DisableDoor()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            mAnimator.enabled = true;
            mAnimator.SetTrigger(mCloseTriggerHash);
        }
    }

    public void EnableDoor()
    {
        gameObject.SetActive(false);
        mAnimator.enabled = false;
    }

    /// <summary>
    /// An active blocker is reset with the closed bool rather than the close trigger.
    /// </summary>
    public void DoReset()
    {
        if (gameObject.activeSelf)
        {
            mAnimator.enabled = true;
            mAnimator.SetBool(mClosedBoolHash, true);
        }
    }
}
