/*
 * Toggles a lever when its object receives an AttackedEvent, driving a lever FSM and an optional
 * custom-behaviour FSM into named states and posting Wwise sounds. On an unpaused enable,
 * Initialise waits for both FSMs and for readable serialised data, then looks up the states by
 * name. It then reads the lever blackboard's Activated variable to enter StartActivated or just
 * start the FSMs. Attacks are ignored while either FSM runs. MultiUse alternates Activate and
 * Deactivate; SingleUse goes to Break on its first hit and Broken after that.
 */
using System.Collections;
using UnityEngine;

public class LeverSwitch : MonoBehaviour
{
    const string StartActivatedStateName = "StartActivated";
    const string ActivateStateName = "Activate";
    const string DeactivateStateName = "Deactivate";
    const string BreakStateName = "Break";
    const string BrokenStateName = "Broken";

    /// <summary>
    /// The headers list the state names that Initialise looks up in the FSMs.
    /// </summary>
    [Header("FSM States Required " + StartActivatedStateName)]
    [Header("FSM States Required " + ActivateStateName)]
    [Header("FSM States Required " + DeactivateStateName)]
    [Header("Lever FSM State Required " + BreakStateName)]
    [Space(10)]
    public SwitchType Type = SwitchType.MultiUse;
    public NodeCanvas.StateMachines.FSMOwner LeverFSMOwner;
    public NodeCanvas.StateMachines.FSMOwner CustomBehaviourFSMOwner;

    [Header("Audio: If AudioObject not set, will use this gameObject")]
    public GameObject AudioObject;
    public AK.Wwise.Event RightSFX;
    public AK.Wwise.Event LeftSFX;
    public AK.Wwise.Event BreakSFX;
    public AK.Wwise.Event BrokenSFX;

    ObjectEventDispatcher mObjectEventDispatcher;

    NodeCanvas.Framework.Blackboard mBlackboard;

    NodeCanvas.StateMachines.FSMState mLeverStartActivatedState;
    NodeCanvas.StateMachines.FSMState mLeverActivatedState;
    NodeCanvas.StateMachines.FSMState mLeverDeactivatedState;
    NodeCanvas.StateMachines.FSMState mLeverBreakState;
    NodeCanvas.StateMachines.FSMState mLeverBrokenState;
    NodeCanvas.StateMachines.FSMState mCustomStartActivatedState;
    NodeCanvas.StateMachines.FSMState mCustomActivatedState;
    NodeCanvas.StateMachines.FSMState mCustomDeactivatedState;
    /// <summary>
    /// Set once by Initialise; every state-change coroutine waits on it.
    /// </summary>
    bool mStatesSet;
    /// <summary>
    /// Starts from the blackboard's Activated value. A SingleUse lever stays true after Break, so
    /// later hits go to Broken.
    /// </summary>
    bool mActivated;

    public enum SwitchType
    {
        MultiUse,
        SingleUse,
    }

    void Awake()
    {
        if (!AudioObject)
        {
            AudioObject = gameObject;
        }

        mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        // The blackboard on the lever FSM's object supplies the saved Activated value.
        mBlackboard = LeverFSMOwner.GetComponent<NodeCanvas.Framework.Blackboard>();
        // The subscription lasts from Awake to OnDestroy and does not follow enable and disable.
        mObjectEventDispatcher.Subscribe<AttackedEvent>(OnAttacked);
    }

    void OnEnable()
    {
        // If the game is paused when this is enabled, initialisation waits for a later OnEnable.
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        if (!mStatesSet)
        {
            StartCoroutine(Initialise());
        }
    }

    IEnumerator Initialise()
    {
        while (LeverFSMOwner.mInitialised == false || (CustomBehaviourFSMOwner && CustomBehaviourFSMOwner.mInitialised == false))
        {
            yield return null;
        }

        while (DestroyableMonoBehaviourSingleton<SerialisedDataComponentManager>.instance.SerialisedDataCanBeRead == false)
        {
            yield return null;
        }

        // Any state left null here is skipped by SetLeverState and SetCustomBehaviourState.
        mLeverStartActivatedState = LeverFSMOwner.behaviour.GetStateWithName(StartActivatedStateName);
        mLeverActivatedState = LeverFSMOwner.behaviour.GetStateWithName(ActivateStateName);
        mLeverDeactivatedState = LeverFSMOwner.behaviour.GetStateWithName(DeactivateStateName);
        mLeverBreakState = LeverFSMOwner.behaviour.GetStateWithName(BreakStateName);
        mLeverBrokenState = LeverFSMOwner.behaviour.GetStateWithName(BrokenStateName);
        if (CustomBehaviourFSMOwner)
        {
            mCustomStartActivatedState = CustomBehaviourFSMOwner.behaviour.GetStateWithName(StartActivatedStateName);
            mCustomActivatedState = CustomBehaviourFSMOwner.behaviour.GetStateWithName(ActivateStateName);
            mCustomDeactivatedState = CustomBehaviourFSMOwner.behaviour.GetStateWithName(DeactivateStateName);
        }
        mStatesSet = true;

        NodeCanvas.Framework.Variable activatedVar = mBlackboard.GetVariable("Activated");
        // Without an Activated variable, neither FSM is started here and mActivated stays false.
        if (activatedVar != null)
        {
            mActivated = (bool)activatedVar.value;

            if (mActivated)
            {
                // mStatesSet is already true, so the coroutine enters the states during this
                // StartCoroutine call without waiting a frame.
                StartCoroutine(SetStartActivatedStateWhenFSMIsReady());
            }
            else
            {
                // The not-activated path lets each FSM begin in its own start state.
                LeverFSMOwner.StartBehaviour();
                if (CustomBehaviourFSMOwner)
                {
                    CustomBehaviourFSMOwner.StartBehaviour();
                }
            }
        }
    }

    void OnDestroy()
    {
        mObjectEventDispatcher.Unsubscribe<AttackedEvent>(OnAttacked);
    }

    void OnAttacked(AttackedEvent ev)
    {
        if (LeverFSMOwner.isRunning || (CustomBehaviourFSMOwner && CustomBehaviourFSMOwner.isRunning))
        {
            return;
        }

        if (Type == SwitchType.SingleUse && mActivated)
        {
            StartCoroutine(SetBrokenStateWhenFSMIsReady());
            // IsValid keeps an unassigned Wwise event from being posted. The same guard applies to
            // each sound below.
            if (BrokenSFX.IsValid())
            {
                BrokenSFX.Post(AudioObject);
            }
        }
        else
        {
            if (mActivated)
            {
                StartCoroutine(SetDeactivatedStateWhenFSMIsReady());
                if (LeftSFX.IsValid())
                {
                    LeftSFX.Post(AudioObject);
                }
                // Cleared only on the MultiUse path, because the SingleUse-and-activated case is
                // taken above.
                mActivated = false;
            }
            else
            {
                // Both branches set mActivated to true, so a SingleUse lever breaks on its first
                // hit.
                if (Type == SwitchType.MultiUse)
                {
                    StartCoroutine(SetActivatedStateWhenFSMIsReady());
                    if (RightSFX.IsValid())
                    {
                        RightSFX.Post(AudioObject);
                    }
                }
                else
                {
                    StartCoroutine(SetBreakStateWhenFSMIsReady());
                    if (BreakSFX.IsValid())
                    {
                        BreakSFX.Post(AudioObject);
                    }
                }
                mActivated = true;
            }
        }
    }

    IEnumerator SetStartActivatedStateWhenFSMIsReady()
    {
        while (!mStatesSet)
        {
            yield return null;
        }

        SetLeverState(mLeverStartActivatedState);
        SetCustomBehaviourState(mCustomStartActivatedState);
    }

    IEnumerator SetActivatedStateWhenFSMIsReady()
    {
        while (!mStatesSet)
        {
            yield return null;
        }

        SetLeverState(mLeverActivatedState);
        SetCustomBehaviourState(mCustomActivatedState);
    }

    IEnumerator SetDeactivatedStateWhenFSMIsReady()
    {
        while (!mStatesSet)
        {
            yield return null;
        }

        SetLeverState(mLeverDeactivatedState);
        SetCustomBehaviourState(mCustomDeactivatedState);
    }

    IEnumerator SetBreakStateWhenFSMIsReady()
    {
        while (!mStatesSet)
        {
            yield return null;
        }

        SetLeverState(mLeverBreakState);
        // Break has no custom state, so the custom FSM enters its Activate state instead.
        SetCustomBehaviourState(mCustomActivatedState);
    }

    IEnumerator SetBrokenStateWhenFSMIsReady()
    {
        while (!mStatesSet)
        {
            yield return null;
        }

        // Broken changes only the lever FSM.
        SetLeverState(mLeverBrokenState);
    }

    void SetLeverState(NodeCanvas.StateMachines.FSMState state)
    {
        // A null state leaves the FSM untouched, not even started.
        if (state != null)
        {
            if (!LeverFSMOwner.isRunning)
            {
                LeverFSMOwner.StartBehaviour();
            }
            LeverFSMOwner.behaviour.EnterState(state);
        }
    }

    void SetCustomBehaviourState(NodeCanvas.StateMachines.FSMState state)
    {
        // Only reached with a non-null state, which Initialise sets only when
        // CustomBehaviourFSMOwner exists.
        if (state != null)
        {
            if (!CustomBehaviourFSMOwner.isRunning)
            {
                CustomBehaviourFSMOwner.StartBehaviour();
            }
            CustomBehaviourFSMOwner.behaviour.EnterState(state);
        }
    }
}
