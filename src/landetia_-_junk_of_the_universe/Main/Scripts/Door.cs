/*
 * A door that can lead to ExitDoor and can be locked. IsLocked reads the assigned Lock and falls
 * back to the NoEntry flag when there is none. Entering plays the enter sound when its ID is valid
 * and dispatches an EnterDoorEvent. Activate and Deactivate switch the player trigger collider on
 * and off.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class Door : MonoBehaviour
{
    public Door ExitDoor;
    public GameObject DoorGameObject;
    public Lock Lock;
    public SerialisedWwiseID EnterDoorAudioEvent;
    public Collider PlayerTrigger;
    [TooltipAttribute("Enable to prevent a door from ever being opened. If the door is opened at some point, use a Lock instead.")]
    [FormerlySerializedAs("Locked")] public bool NoEntry;
    public bool ConsumesKey = true;
    [HideInInspector] public KeyPickup Key;

    public Vector3 LockOffset = Vector3.zero;
    public Transform BackPoint;
    public Transform FrontPoint;

    /// <summary>
    /// One event object per door, reused on every dispatch.
    /// </summary>
    private EnterDoorEvent mEnterDoorEvent = new EnterDoorEvent();

    public class EnterDoorEvent : EventParams
    {
    }

    public bool IsLocked
    {
        get
        {
            // An assigned Lock overrides NoEntry entirely.
            return Lock ? Lock.Locked : NoEntry;
        }
    }

    protected virtual void Awake()
    {
    }

    public void OnEnterDoor()
    {
        PlayFX(EnterDoorAudioEvent);
        EventDispatcher<EnterDoorEvent>.Dispatch(mEnterDoorEvent);
    }

    public void PlayFX(SerialisedWwiseID audioEvent)
    {
        if (audioEvent.IsValid())
        {
            AudioEngine.PostEvent(audioEvent, gameObject);
        }
    }

    public virtual void Deactivate()
    {
        PlayerTrigger.enabled = false;
    }

    public virtual void Activate()
    {
        PlayerTrigger.enabled = true;
    }
}
