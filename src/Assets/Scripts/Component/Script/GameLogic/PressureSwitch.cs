using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// This is a Pressure switch that enters FSM states when an object lands on top of it
/// </summary>
public class PressureSwitch : MonoBehaviour
{
    // States in NodeCanvas that we use to represent the state of this component
    const string StartActivatedStateName = "StartActivated";
    const string ActivateStateName = "Activate";
    const string DeactivateStateName = "Deactivate";
    const int NumFramesToAssumeStartActivated = 20;

    [Header("FSM State Required StartActivated")]
    [Header("FSM State Required Activate")]
    [Header("FSM State Required Deactivate")]

    /// <summary>
    /// Only objects specified in this list will trigger the FSM
    /// </summary>
    [Space(10)]
    public List<GameObject> ActivatedBy;

    [Header("Pressure Switch always activates by the Player")]
    [Header("Audio: If AudioObject not set, will use this gameObject")]
    public GameObject AudioObject;
    public AK.Wwise.Event ActivatedSFX;
    public AK.Wwise.Event DeactivatedSFX;

    // Cached references
    NodeCanvas.StateMachines.FSMOwner mFSMOwner;
    NodeCanvas.StateMachines.FSMState mStartActivatedState;
    NodeCanvas.StateMachines.FSMState mActivatedState;
    NodeCanvas.StateMachines.FSMState mDeactivatedState;

    // Flag to determine if we have been setup
    bool mStatesSet = false;
    Dictionary<OnDisableNotifier, List<Collider>> mOnDisableNotifiers = new Dictionary<OnDisableNotifier, List<Collider>>();
    // Counter for how many object are currently on the Pressure switch
    int mActivatedCount = 0;
    // When we first become enabled we want to check which state we should go into.
    // When we are enabled we are not expecting any objects to be on us, but after 20 frames there is a chance
    // that something is pushed out the way onto us using physics.
    int mEnabledFrameCount = 0;
    State mState = State.Deactivated;

    // This is used to prevent stateChanges when OnDisable is destroying this object
    bool mAllowStateChange = true;

    enum State
    {
        Deactivated,
        Activated,
        StartActivated,
    }

    void Awake()
    {
        if (!AudioObject)
        {
            AudioObject = gameObject;
        }
        mFSMOwner = this.GetComponentWithAssert<NodeCanvas.StateMachines.FSMOwner>();
    }

    /// <summary>
    /// Retry setup once per frame until Initialise succeeds.
    /// </summary>
    IEnumerator Start()
    {
        // Setup the FSM states as quick as we can
        while (!mStatesSet)
        {
            Initialise();
            yield return null;
        }
    }

    void Initialise()
    {
        if (mStatesSet)
        {
            return;
        }

        if (!mFSMOwner.mInitialised)
        {
            return;
        }

        // We don't know what order serialised data will be loaded in, so just wait until we can read it to setup
        if (!SerialisedDataComponentManager.instance.SerialisedDataCanBeRead)
        {
            return;
        }

        mStartActivatedState = mFSMOwner.behaviour.GetStateWithName(StartActivatedStateName);
        mActivatedState = mFSMOwner.behaviour.GetStateWithName(ActivateStateName);
        mDeactivatedState = mFSMOwner.behaviour.GetStateWithName(DeactivateStateName);
        mStatesSet = true;
        
        // Restart the start window from the frame setup finished, not only from enable.
        mEnabledFrameCount = Time.frameCount;
    }

    void OnEnable()
    {
        // Neither setup nor the start window is touched while paused.
        if(Singleton<PauseController>.instance.IsPaused)
        { //Ignore if we are trying to reset the switch when we are paused.
            return;
        }
        
        Initialise();

        mEnabledFrameCount = Time.frameCount;
    }

    void OnTriggerEnter(Collider other)
    {
        if (!IsObjectOneWeCareAbout(other))
        {
            return;
        }
        OnDisableNotifier notifier = other.GetComponent<OnDisableNotifier>();
        if (notifier)
        {
            List<Collider> colliders = null;
            mOnDisableNotifiers.TryGetValue(notifier, out colliders);
            if (colliders == null)
            {
                colliders = new List<Collider>();
                mOnDisableNotifiers[notifier] = colliders;
                notifier.Subscribe(DisableNotifier);
            }
            colliders.Add(other);
        }

        // Only call the Activate state if it is valid and if something just entered that we had control over
        // If we have already Enabled, then just start Activating
        if (mActivatedCount == 0 && mAllowStateChange && mState == State.Deactivated)
        {
            // Anything arriving before setup, or within NumFramesToAssumeStartActivated frames of
            // enable, counts as already resting here. For example, enabled at frame 100: an entry
            // at frame 115 gives StartActivated, one at frame 120 gives Activated.
            if (!mStatesSet || (Time.frameCount - mEnabledFrameCount) < NumFramesToAssumeStartActivated)
            {
                // In this case the State is StartActivated
                StartCoroutine(SetStartActivatedStateWhenFSMIsReady());
            }
            else
            {
                StartCoroutine(SetActivatedStateWhenFSMIsReady());
            }
        }

        // Counted per collider, so an object with several colliders adds several. Each exit or
        // removal takes one off.
        mActivatedCount++;
    }

    void DisableNotifier(OnDisableNotifier onDisableNotifier)
    {
        List<Collider> colliders = null;
        mOnDisableNotifiers.TryGetValue(onDisableNotifier, out colliders);

        // While a disabled object's colliders are removed, the count still drops but no Deactivate
        // coroutine is started.
        mAllowStateChange = false;
        // Walk backwards because ObjectRemoved removes entries from this same list.
        for(int i = colliders.Count-1; i>=0; --i)
        {
            ObjectRemoved(colliders[i]);
        }
        mAllowStateChange = true;
    }

    void ObjectRemoved(Collider collider)
    {
        // Backwards with ElementAt, since entries may be removed from the dictionary inside the
        // loop.
        for(int i=mOnDisableNotifiers.Count-1; i>=0; --i)
        {
            var item = mOnDisableNotifiers.ElementAt(i);
            // The notifier was taken from the collider's own GameObject, so matching on gameObject
            // finds its entry.
            if (item.Key.gameObject == collider.gameObject)
            {
                item.Value.Remove(collider);
                if(item.Value.Count == 0)
                {
                    // The last collider is gone, so stop listening and drop the entry so a later
                    // entry subscribes again.
                    item.Key.Unsubscribe(DisableNotifier);
                    mOnDisableNotifiers.Remove(item.Key);
                }
            }
        }

        mActivatedCount--;
        // Only call the Deactivate state if it is valid and if something just left
        if (mActivatedCount == 0 && mAllowStateChange && mState != State.Deactivated)
        {
            StartCoroutine(SetDeactivatedStateWhenFSMIsReady());
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (!IsObjectOneWeCareAbout(other))
        {
            return;
        }

        ObjectRemoved(other);
    }

    void OnDestroy()
    {
        // Unsubscribe so no notifier calls back into this component after it is gone.
        foreach (KeyValuePair<OnDisableNotifier, List<Collider>> value in mOnDisableNotifiers)
        {
            value.Key.Unsubscribe(DisableNotifier);
        }
        mOnDisableNotifiers.Clear();
    }

    System.Collections.IEnumerator SetStartActivatedStateWhenFSMIsReady()
    {
        while (!mStatesSet)
        {
            yield return null;
        }

        SetState(mStartActivatedState);
        
        // StartActivated posts no sound, unlike Activated and Deactivated.
        mState = State.StartActivated;
    }

    System.Collections.IEnumerator SetActivatedStateWhenFSMIsReady()
    {
        while (!mStatesSet)
        {
            yield return null;
        }

        SetState(mActivatedState);

        mState = State.Activated;

        if (ActivatedSFX.IsValid())
        {
            ActivatedSFX.Post(AudioObject);
        }
    }

    System.Collections.IEnumerator SetDeactivatedStateWhenFSMIsReady()
    {
        while (!mStatesSet)
        {
            yield return null;
        }

        SetState(mDeactivatedState);

        mState = State.Deactivated;

        if (DeactivatedSFX.IsValid())
        {
            DeactivatedSFX.Post(AudioObject);
        }
    }

    /// <summary>
    /// Starts the FSM when needed
    /// </summary>
    void SetState(NodeCanvas.StateMachines.FSMState state)
    {
        // A null state is ignored, and the FSM is then not started either.
        if (state != null)
        {
            // The FSM is started lazily, on the first state change.
            if(!mFSMOwner.isRunning)
            {
                mFSMOwner.StartBehaviour();
            }
            mFSMOwner.behaviour.EnterState(state);
        }
    }

    /// <summary>
    /// We only care about a collision if it one of the specified objects in the ActivatedBy list
    /// </summary>
    bool IsObjectOneWeCareAbout(Collider collider)
    {
        // The Player always counts, whatever ActivatedBy holds.
        if (collider.tag == Tags.TagPlayer)
        {
            return true;
        }
        if (ActivatedBy.Contains(collider.gameObject))
        {
            return true;
        }
        // A solid collider on a part of a listed rigidbody's object also counts.
        if (!collider.isTrigger && collider.attachedRigidbody && ActivatedBy.Contains(collider.attachedRigidbody.gameObject))
        {
            return true;
        }
        return false;
    }
}
