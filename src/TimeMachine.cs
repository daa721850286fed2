/*
 * Holds two Unity singletons and a handle type. TimedCallbackManager runs pooled callbacks
 * repeatedly from Update or FixedUpdate at set intervals, deferring set changes made while it
 * iterates. TimeMachine keeps a stack of pooled time states and sets Time.timeScale to the product
 * of their scales. It ticks their tweens and durations with unscaled time, drops expired states
 * and disables itself while the stack is empty. Callers get a TimeMachineStateID from a static
 * counter for each added state, and ResetTime uses that ID to remove it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;




public class TimedCallbackManager : MonoBehaviourSingleton<TimedCallbackManager>
{
    public class TimedCallbackData
    {
        public float                    Time;
        public bool                     UnscaledTime;

        public System.Action            Callback;

        public float                    Timer;

		/// <summary>
		/// Lets callers test a handle with if (data); this is true for any non-null object.
		/// </summary>
		public static implicit operator bool (TimedCallbackData value)
		{
			return !(value == null);
		}

        /// <summary>
        /// Run by the pool when the data is returned, dropping the callback reference.
        /// </summary>
        public void Reset()
        {
            Callback = null;
        }
    }
    
    // Current timed states
    HashSet<TimedCallbackData> mUpdateActions = new HashSet<TimedCallbackData>();
    HashSet<TimedCallbackData> mFixedUpdateActions = new HashSet<TimedCallbackData>();

    /// <summary>
    /// Pending changes made from inside CommonUpdate, for example by a callback, because changing a
    /// HashSet while it is enumerated throws. They are applied at the end of that pass.
    /// </summary>
    HashSet<TimedCallbackData> mActionsToAdd = new HashSet<TimedCallbackData>();
    HashSet<TimedCallbackData> mFixedActionsToAdd = new HashSet<TimedCallbackData>();
    /// <summary>
    /// Shared by both loops: each entry is removed from both sets and returned to the pool.
    /// </summary>
    HashSet<TimedCallbackData> mActionsToRemove = new HashSet<TimedCallbackData>();

    /// <summary>
    /// Creates 150 data objects up front; Reset runs on each one that is returned.
    /// </summary>
    ObjectPool<TimedCallbackData>   mTimedCallbackDataPool = new ObjectPool<TimedCallbackData>(150, x => { x.Reset(); });

    /// <summary>
    /// Stays set for the whole of either CommonUpdate, so any add or remove of either kind made
    /// during Update or FixedUpdate is deferred until that pass ends.
    /// </summary>
    bool mUpdateInProgress;

    // Public
    public TimedCallbackManager() { }

    /// <summary>
    /// A time of 0 fires every frame; otherwise the callback fires each time the timer runs down,
    /// repeating until removed. The returned object is the handle for RemoveUpdateAction.
    /// </summary>
    public TimedCallbackData AddUpdateAction(System.Action action, float time = 0f, bool unscaledTime = false)
    {
        // Grab a new callback data and set its params
        TimedCallbackData data = mTimedCallbackDataPool.GetFromPool();
        data.Time = time;
        data.UnscaledTime = unscaledTime;
        data.Callback = action;
        data.Timer = time;

        // Add it to list of callbacks
        if (mUpdateInProgress)
        {
            mActionsToAdd.Add(data);
        }
        else
        {
            mUpdateActions.Add(data);
        }

        return data;
    }

    public void RemoveUpdateAction(TimedCallbackData data)
    {
        if (mUpdateInProgress)
        {
            // Remove from add list if possible (save adding it, then removing it)
            if (!mActionsToAdd.Remove(data))
            {
                // Otherwise remove it from the main list
                mActionsToRemove.Add(data);
            }
        }
        else
        {
            mUpdateActions.Remove(data);
            // After this, a later add may hand out the same object again, so the old handle would
            // then refer to a new action.
            mTimedCallbackDataPool.ReturnToPool(data);
        }
    }

    /// <summary>
    /// Same as AddUpdateAction but ticked from FixedUpdate; time and unscaledTime have no defaults
    /// here.
    /// </summary>
    public TimedCallbackData AddFixedUpdateAction(System.Action action, float time, bool unscaledTime)
    {
        // Grab a new callback data and set its params
        TimedCallbackData data = mTimedCallbackDataPool.GetFromPool();
        data.Time = time;
        data.UnscaledTime = unscaledTime;
        data.Callback = action;
        data.Timer = time;

        // Add it to list of callbacks
        if (mUpdateInProgress)
        {
            mFixedActionsToAdd.Add(data);
        }
        else
        {
            mFixedUpdateActions.Add(data);
        }

        return data;
    }

    public void RemoveFixedUpdateAction(TimedCallbackData data)
    {
        if (mUpdateInProgress)
        {
            // Remove from add list if possible (save adding it, then removing it)
            if (!mFixedActionsToAdd.Remove(data))
            {
                // Otherwise remove it from the main list
                mActionsToRemove.Add(data);
            }
        }
        else
        {
            mFixedUpdateActions.Remove(data);
            mTimedCallbackDataPool.ReturnToPool(data);
        }
    }

    private void Update()
    {
        CommonUpdate(mUpdateActions);
    }

    private void FixedUpdate()
    {
        CommonUpdate(mFixedUpdateActions);
    }

    /// <summary>
    /// Ticks one set and fires due callbacks, then applies queued removals before queued adds and
    /// finally clears the pending sets.
    /// </summary>
    private void CommonUpdate(HashSet<TimedCallbackData> listToUpdate)
    {
        mUpdateInProgress = true;

        // Go through all the callbacks, decreasing timers and executing the callback correctly
        foreach (TimedCallbackData callbackData in listToUpdate)
        {
            // If null (maybe code has GC'd the callback function?)
            if (callbackData.Callback == null)
            {
                // Remove it
                mActionsToRemove.Add(callbackData);
            }
                // Else just catch it in the next frame
            else
            {
                // Decrement timer
                callbackData.Timer -= (callbackData.UnscaledTime == false) ? Time.deltaTime : Time.unscaledDeltaTime;

                // Catch the timer not expiring when there is a spike in timer (VERY possible)
                if (callbackData.Timer <= 0)
                {
                    // If expired, reset and fire
                    callbackData.Timer = callbackData.Time;
                    // The timer resets to the full Time without carrying overshoot: with Time 0.1
                    // and a 0.35 s frame, the callback fires once, not three times.
                    callbackData.Callback();
                }
            }
        }

        // Add and remove the changes from this frame
        foreach (TimedCallbackData data in mActionsToRemove)
        {
            mUpdateActions.Remove(data);
            mFixedUpdateActions.Remove(data);
            mTimedCallbackDataPool.ReturnToPool(data);
        }

        // Pending adds from either loop are flushed at the end of whichever pass runs, so a fixed
        // action added during Update joins mFixedUpdateActions when that Update ends.
        foreach (TimedCallbackData data in mActionsToAdd)
        {
            mUpdateActions.Add(data);
        }

        foreach (TimedCallbackData data in mFixedActionsToAdd)
        {
            mFixedUpdateActions.Add(data);
        }

        mActionsToRemove.Clear();
        mActionsToAdd.Clear();
        mFixedActionsToAdd.Clear();

        mUpdateInProgress = false;
    }
}


/// <summary>
/// Found in the scene rather than created. The state stack is empty at start, and Awake disables
/// the component until a state is added.
/// </summary>
public class TimeMachine : DestroyableMonoBehaviourSingleton<TimeMachine>
{
    static readonly int TimeStatePoolSize = 3;

    private class TimeState
    {
        public TimeState()
        {
        }

        public float            TimeScale { get; private set; }
        public TimeMachineStateID  ID { get; private set; }

        /// <summary>
        /// False for durations of 0 or less, so such a state stays until it is removed by ID.
        /// </summary>
        public bool             HasDuration { get; private set; }
        public float            RemainingSeconds { get; set; }

        public TimeStateFlag    Flags { get; private set; }

        // Modifiers
        TweenFloat mTween = new TweenFloat();

        // Public
        public void Initialise(float timeScale, float durationSeconds, TimeStateFlag flags = TimeStateFlag.None)
        {
            // A fresh ID on every Initialise means a state reused from the pool never matches an
            // ID handed out for its earlier use.
            ID = TimeMachineStateID.GetNextID();
            TimeScale = timeScale;
            RemainingSeconds = durationSeconds;
            HasDuration = durationSeconds > 0.0f;
            Flags = flags;


            // Stops any tween left over from this object's previous use in the pool.
            mTween.Stop();
        }

        public void Initialise(float timeScale, ETweens tweenEase, float tweenstartTimeScale, float tweenDurationSeconds, TimeStateFlag flags = TimeStateFlag.None)
        {
            // Starts at the start scale with no duration, so after the tween ends the state keeps
            // its last value until it is removed.
            Initialise(tweenstartTimeScale, 0, flags);

            mTween.ChangeTweenParameters(tweenstartTimeScale, timeScale, new TweenParams() { Duration = tweenDurationSeconds, Ease = tweenEase, Mode = TweenMode.Once });
        }

        public void Initialise(AnimationCurve timeCurve, float tweenDurationSeconds, TimeStateFlag flags = TimeStateFlag.None)
        {
            // Starts at the curve's value at 0, then takes its scale from a 0-to-1 tween eased by
            // the curve.
            var startTimeScale = timeCurve.Evaluate(0);
            Initialise(startTimeScale, 0, flags);

            mTween.ChangeTweenParameters(0, 1, new TweenParams() { Duration = tweenDurationSeconds, Ease = ETweens.AnimationCurve, AnimationCurve = timeCurve, Mode = TweenMode.Once });
        }

        public void Update(float deltaTime)
        {
            // The duration only counts down when no tween is running; the tweened initialisers
            // give no duration.
            if (mTween.IsTweening())
            {
                TimeScale = mTween.TweenValue(deltaTime);
            }
            else if (HasDuration)
            {
                RemainingSeconds -= deltaTime;
            }
        }
    }

    // Current time state stacj
    ObjectPool<TimeState>   mTimeStatesPool = new ObjectPool<TimeState>(TimeStatePoolSize);
    List<TimeState>         mTimeStateStack = new List<TimeState>(TimeStatePoolSize);


    protected override void Awake()
    {
        base.Awake();

        // Update only runs while at least one state exists; every adder enables it again.
        enabled = false;
    }

    // Update
    void Update()
    {
        // Iterates backwards so that removing entry i does not skip the next entry to check.
        for (int i = mTimeStateStack.Count - 1; i >= 0; --i)
        {
            var timeState = mTimeStateStack[i];
            // Uses unscaled time so durations and tweens run in real seconds, even while a state
            // holds time at scale 0.
            timeState.Update(Time.unscaledDeltaTime);
            if (timeState.HasDuration && timeState.RemainingSeconds <= 0.0f)
            {
                RemoveTimeState(timeState.ID);
            }
        }

        UpdateTimeScale();
    }

    void UpdateTimeScale()
    {
        // Product of all scales: 0.5 and 0.2 give 0.1, and any frozen state makes it 0.
        float timeScale = 1.0f;
        for (int i = mTimeStateStack.Count - 1; i >= 0; --i)
        {
            var timeState = mTimeStateStack[i];
            timeScale *= timeState.TimeScale;
        }

        Time.timeScale = timeScale;
    }

    // Public
    public TimeMachineStateID FreezeTime(float secs, TimeStateFlag flags = TimeStateFlag.None)
    {
        return SetTimeScale(0.0f, secs, flags);
    }

    /// <summary>
    /// No duration, so time stays frozen until ResetTime is called with the returned ID.
    /// </summary>
    public TimeMachineStateID FreezeTime(TimeStateFlag flags = TimeStateFlag.None)
    {
        return FreezeTime(0.0f, flags);
    }

    public TimeMachineStateID SetTimeScale(float timeScale, TimeStateFlag flags = TimeStateFlag.None)
    {
        return SetTimeScale(timeScale, 0.0f, flags);
    }

    public TimeMachineStateID SetTimeScale(float timeScale, float secs, TimeStateFlag flags = TimeStateFlag.None)
    {
        return AddTimeState(timeScale, secs, flags);
    }

    public TimeMachineStateID SetTimeScale(float timeScale, ETweens tweenEase, float tweenStartTimeScale, float tweenSecs, TimeStateFlag flags = TimeStateFlag.None)
    {
        return AddTimeState(timeScale, tweenEase, tweenStartTimeScale, tweenSecs, flags);
    }

    public void ResetTime(TimeMachineStateID id)
    {
        // An ID that is not on the stack, including InvalidID, does nothing.
        RemoveTimeState(id);
    }


    // Adders
    public TimeMachineStateID AddTimeState(float timeScale, ETweens tweenEase, float tweenStartTimeScale, float tweenSecs, TimeStateFlag flags = TimeStateFlag.None)
    {
        var timeState = mTimeStatesPool.GetFromPool();
        timeState.Initialise(timeScale, tweenEase, tweenStartTimeScale, tweenSecs, flags);

        mTimeStateStack.Add(timeState);

        // Enables the component so the state is ticked, and applies the new scale now rather than
        // on the next frame.
        enabled = true;

        UpdateTimeScale();

        return timeState.ID;
    }

    public TimeMachineStateID AddTimeState(AnimationCurve timeCurve, float tweenSecs, TimeStateFlag flags = TimeStateFlag.None)
    {
        var timeState = mTimeStatesPool.GetFromPool();
        timeState.Initialise(timeCurve, tweenSecs, flags);

        mTimeStateStack.Add(timeState);

        enabled = true;

        UpdateTimeScale();

        return timeState.ID;
    }

    TimeMachineStateID AddTimeState(float timeScale, float secs, TimeStateFlag flags = TimeStateFlag.None)
    {
        var timeState = mTimeStatesPool.GetFromPool();
        timeState.Initialise(timeScale, secs, flags);

        mTimeStateStack.Add(timeState);

        enabled = true;

        UpdateTimeScale();

        return timeState.ID;
    }

    // Removers
    void RemoveTimeState(TimeMachineStateID id)
    {
        var state = FindTimeState(id);
        if (state != null)
        {
            RemoveTimeState(state);
        }
    }

    TimeState FindTimeState(TimeMachineStateID id)
    {
        for (int i = 0; i < mTimeStateStack.Count; ++i)
        {
            var state = mTimeStateStack[i];
            if (state.ID == id)
            {
                return state;
            }
        }

        return null;
    }

    void RemoveTimeState(TimeState timeState)
    {
        mTimeStateStack.Remove(timeState);
        mTimeStatesPool.ReturnToPool(timeState);

        // Only an empty stack resets the scale here; when other states remain, Time.timeScale is
        // recomputed by the next Update.
        if (mTimeStateStack.Count == 0)
        {
            Time.timeScale = 1.0f;
            enabled = false;
        }
    }

    public float GetTimeScaleForFlags(TimeStateFlag flags)
    {
        // Product over only the states whose Flags.Has(flags) passes, starting from 1, so the
        // result is 1 when none match.
        float timeCumulation = 1;

        for (int i = 0; i < mTimeStateStack.Count; i++)
        {
            var timeState = mTimeStateStack[i];

            if (!timeState.Flags.Has(flags))
                continue;
        
            timeCumulation *= timeState.TimeScale;
        }

        return timeCumulation;
    }

    protected override void OnDestroy()
    {
        // Clear any time stat that might have been added
        for (int i = mTimeStateStack.Count - 1; i >= 0; --i)
        {
            // Removing the last state also resets Time.timeScale to 1 before the singleton clears
            // itself.
            var timeState = mTimeStateStack[i];
            RemoveTimeState(timeState);
        }

        base.OnDestroy();
    }
}




/// <summary>
/// Value handle for a time state; equality compares only the number.
/// </summary>
public struct TimeMachineStateID : IEquatable<TimeMachineStateID>
{
    public uint ID;

    static uint mNextID = 1;
    /// <summary>
    /// A default-constructed ID holds 0, so it is invalid until assigned.
    /// </summary>
    public static readonly uint InvalidID = 0;

    public static TimeMachineStateID GetNextID()
    {
        var id = new TimeMachineStateID();
        id.ID = mNextID;
        // In an unchecked context, the uint increment wraps to 0, the invalid value, after
        // 4294967295.
        ++mNextID;
        return id;
    }

    public bool IsValid()
    {
        return ID != InvalidID;
    }

    public void Invalidate()
    {
        // Because this is a struct, this only changes the copy it is called on.
        this.ID = InvalidID;
    }

    // Overrides
    public override bool Equals( object obj )
    {
        if (!(obj is TimeMachineStateID))
        {
            return false;
        }
        return Equals((TimeMachineStateID)obj);
    }

    public override int GetHashCode()
    {
        return ID.GetHashCode();
    }

    // Equality
    public bool Equals( TimeMachineStateID other)
    {
        return other.ID == ID;
    }

    public static bool operator ==( TimeMachineStateID lhs, TimeMachineStateID rhs ) 
    {
        return lhs.Equals(rhs);
    }

    public static bool operator !=( TimeMachineStateID lhs, TimeMachineStateID rhs )
    {
        return !lhs.Equals(rhs);
    }

    // Conversion
    public static implicit operator TimeMachineStateID(uint id)
    {
        // Any uint converts to an ID without checks, 0 included.
        var stateID = new TimeMachineStateID();
        stateID.ID = id;
        return stateID;
    }
}
