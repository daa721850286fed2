/*
 * Runs a character's states with deferred switching. SetState only records the wanted state, and
 * processStateChange later exits the old state, makes the new one current, enters it and
 * dispatches a CharStateChangedEvent. Update and fixed update apply pending switches both before
 * and after the current state's step. Late update and collision or surface callbacks are skipped
 * while a switch is pending. CharStates builds the list of states, names and hashes each one, and
 * passes destroy and reset calls to all of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CharStateLogicInspect
{
    [SerializeField]
    public bool isStateEnterExitLoggingEnabled = false;
    [SerializeField]
    public bool isStateUpdateLoggingEnabled = false;
    [SerializeField]
    public bool isStateFixedUpdateLoggingEnabled = false;
    [SerializeField]
    public bool isStateLateUpdateLoggingEnabled = false;
    [SerializeField]
    public bool isStateChangeLoggingEnabled = true;

    [SerializeField]
    public string currentStateName = string.Empty;
}

[Serializable]
public class CharStateLogic
{
    [SerializeField]
    public CharStateLogicInspect Inspect;

    [NonSerialized]
    private CharState currentState = null;
    [NonSerialized]
    private CharState newState = null;

    private ObjectEventDispatcher mObjEventDispatcher;
    private CharStateChangedEvent mStateChangedEvent = new CharStateChangedEvent();

    public CharState GetState() { return currentState; }
    public CharState GetNewState() { return newState; }

    public CharState GetNewOrCurrentState()
    {
        if (newState != null)
        {
            return newState;
        }
        return currentState;
    }

    public bool IsWaitingToChangeState()
    {
        return (newState != null);
    }

    /// <summary>
    /// Asking the current state to switch to itself is ignored when AllowReentry is false;
    /// otherwise it runs a full exit and enter. A second call before the switch is processed
    /// replaces the pending state, so the last request wins.
    /// </summary>
    public void SetState(CharState toState)
    {
        if (currentState != null && currentState == toState && !currentState.AllowReentry)
        {
            return;
        }

        newState = toState;
    }

    public void MyStart(CharState startState, ObjectEventDispatcher eventDispatcher)
    {
        // Both fields are cleared so a restart has no old state to exit and no leftover pending
        // change.
        newState = null;
        currentState = null;

        Inspect.currentStateName = string.Empty;

        mObjEventDispatcher = eventDispatcher;

        SetState(startState);
        // The start state is entered at once, with null as the previous state in StateEnter and in
        // the event, so it is active before the first update.
        processStateChange();
    }

    private void processStateChange()
    {
        if (newState != null)
        {
            CharState oldState = currentState;

            if (oldState != null)
            {
                if (Inspect.isStateEnterExitLoggingEnabled)
                {
                }

                oldState.StateExit(newState);
            }

            if (Inspect.isStateEnterExitLoggingEnabled)
            {
            }

            CharState enteredState = newState;
            currentState = enteredState;
            // Pending is cleared before StateEnter, so a SetState made inside StateEnter stays
            // queued for the next pass instead of being lost.
            newState = null;

            enteredState.StateEnter(oldState);
            // One event object is refilled and reused for every change.
            mStateChangedEvent.FromState = oldState;
            mStateChangedEvent.ToState = enteredState;
            mObjEventDispatcher.Dispatch(mStateChangedEvent);
        }

        Inspect.currentStateName = currentState.Name;
    }

    public void FlushStateChange()
    {
        processStateChange();
    }

    public void MyUpdate()
    {
        processStateChange();
        if (currentState != null)
        {
            if (Inspect.isStateUpdateLoggingEnabled)
            {
            }

            currentState.StateUpdate();
        }
        // The second pass applies a switch requested by StateUpdate before this call returns.
        processStateChange();
    }

    public void MyFixedUpdate()
    {
        processStateChange();
        if (currentState != null)
        {
            if (Inspect.isStateFixedUpdateLoggingEnabled)
            {
            }

            currentState.StateFixedUpdate();
        }
        processStateChange();
    }

    public void MyLateUpdate()
    {
        // Late update is withheld while a switch is pending, so a state asked to leave is not
        // stepped again.
        if (currentState != null && newState == null)
        {
            if (Inspect.isStateLateUpdateLoggingEnabled)
            {
            }

            currentState.StateLateUpdate();
        }
    }

    public void MyOnDestroy(CharState blankState)
    {
        // The current state exits toward blankState, which is never entered, and no change event
        // is dispatched.
        currentState.StateExit(blankState);
        currentState = null;
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (currentState != null && newState == null)
        {
            currentState.OnCollisionEnter(collision);
        }
    }

    public void OnCollisionExit(Collision collision)
    {
        if (currentState != null && newState == null)
        {
            currentState.OnCollisionExit(collision);
        }
    }

    public void OnSurfaceChanged(ObjectSurfaceMovementSettings surfaceSettings)
    {
        if (currentState != null && newState == null)
        {
            currentState.OnSurfaceChanged(surfaceSettings);
        }
    }
}

[Serializable]
public class CharState
{
    [NonSerialized]
    public string Name;
    [NonSerialized]
    public int Hash;

    [NonSerialized]
    public bool AllowReentry = true;

    public virtual void StateStart() { }
    public virtual void StateEnter(CharState fromState) { }
    public virtual void StateUpdate() { }
    public virtual void StateFixedUpdate() { }
    public virtual void StateLateUpdate() { }
    public virtual void StateExit(CharState intoState) { }
    public virtual void StateOnDestroy() { }

    public virtual void OnCollisionEnter(Collision collision) { }
    public virtual void OnCollisionExit(Collision collision) { }
    public virtual void OnSurfaceChanged(ObjectSurfaceMovementSettings surfaceSettings) { }

    public virtual void DoReset() { }
}

[Serializable]
public class CharStates
{
    [NonSerialized]
    private List<CharState> mStates;
    [NonSerialized]
    private int mIndexTracker = 0;

    public virtual void AddStart()
    {
        mStates = new List<CharState>();
        mIndexTracker = 0;
    }

    /// <summary>
    /// The state is appended and then read back at index, so after AddStart creates the list,
    /// callers must pass 0, 1, 2 and so on in the order the states are added.
    /// </summary>
    public virtual CharState AddNext(string name, CharState state, int index)
    {
        {
            mStates.Add(state);
            mStates[index].Name = name;
            mStates[index].Hash = name.GetHashCode();
            mIndexTracker += 1;
            return mStates[index];
        }
    }

    public virtual void OnDestroy()
    {
        for (int i = 0; i < mStates.Count; ++i)
        {
            CharState state = mStates[i];
            state.StateOnDestroy();
        }
    }

    public virtual void DoReset()
    {
        for (int i = 0; i < mStates.Count; ++i)
        {
            CharState state = mStates[i];
            state.DoReset();
        }
    }
}
