/*
 * Turns one Rewired action, plus any stick sectors bound to it, into per-frame pressed-down and
 * held flags for a single player button. Update must run once per frame. It reads the raw state
 * into mTrueIsPressed and mTrueIsHeld, ORs in the bound InputStickAction flags, then picks the
 * output from the enable flag, the faked input or the raw state. Each reported press resets the
 * press timer, bumps InputPressedID and fires the registered callbacks, and that timer drives the
 * recency and hold-length queries.
 */
using Rewired;
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class InputButton
{
    // This will be filled in by the original source button!
    [ActionIdProperty(typeof(RewiredConsts.Action))]
    public int RewiredAction;

    [NonSerialized]
    public bool isPressedDown;
    [NonSerialized]
    public bool isHeld;
    /// <summary>
    /// Starts at 99, so recency checks with shorter windows are false before any press.
    /// </summary>
    public float TimeSinceLastPressedDown { get; private set; }

    /// <summary>
    /// Counts reported presses, so a caller can compare a stored value with the current one to tell
    /// whether a new press happened.
    /// </summary>
    public uint InputPressedID { get; private set; }

    [NonSerialized]
    public bool mIsFakedInputEnabled;
    [NonSerialized]
    public bool mFakeValue;

    [NonSerialized]
    public bool mTrueIsPressed;

    [NonSerialized]
    public bool mTrueIsHeld;

    [NonSerialized]
    private readonly List<InputStickAction> mStickActions = new List<InputStickAction>();

    private Action OnPressedCallback;

    private int mRewiredActionOverride;
    private bool mHasRewiredActionOverride;
    private const float TimeSinceLastPressedDownInitialValue = 99f;

    private InputButton()
    {
        RewiredAction = -1;
        TimeSinceLastPressedDown = TimeSinceLastPressedDownInitialValue;
        InputPressedID = default(uint);
    }

    public void SetFakedInput(bool isEnabled, bool fakeValue)
    {
        // Only the off-to-on switch resets the timer, so a press from before faking began can't
        // count as recent.
        if (isEnabled && !mIsFakedInputEnabled) 
        {
            TimeSinceLastPressedDown = TimeSinceLastPressedDownInitialValue;
        }

        mIsFakedInputEnabled    = isEnabled;
        mFakeValue              = fakeValue;
    }

    public void Update(Player rewiredPlayer, bool isEnabled)
    {
        TimeSinceLastPressedDown += Time.deltaTime;

        var action = GetCurrentRewiredAction();
        
        mTrueIsPressed = rewiredPlayer.GetButtonDown(action);
        mTrueIsHeld    = rewiredPlayer.GetButton(action);

        // Check if any bound stick element is pressed or held
        for (var i = 0; i < mStickActions.Count; i++) 
        {
            // Once both raw flags are true, no stick action can change them, so the rest are
            // skipped.
            if (mTrueIsHeld && mTrueIsPressed) 
            {
                break;
            }

            var stickAction = mStickActions[i];
            
            mTrueIsHeld    |= stickAction.IsInRangeHeld;
            mTrueIsPressed |= stickAction.IsInRangeEntered;
        }
        
        
        // Decide whether we're faking the result!
        if (!isEnabled) 
        {
            isPressedDown = false;
            isHeld        = false;
        }
        else
        {
            if (mIsFakedInputEnabled) 
            {
                // Uses last frame's isHeld, so a held fake value reports a press only on the first
                // enabled frame; fake true for three frames gives pressed true, false, false.
                isPressedDown = mFakeValue && !isHeld;
                isHeld        = mFakeValue;
            }
            else 
            {
                isPressedDown = mTrueIsPressed;
                isHeld        = mTrueIsHeld;
            }
        }

        
        
        // Faked presses also land here, so they reset the timer and fire callbacks like real ones.
        if (isPressedDown) 
        {
            TimeSinceLastPressedDown = 0;
            InputPressedID++;

            OnPressedCallback?.Invoke();
        }

    }

    public bool IsPressedDownRecently(float withinLastSeconds) 
    {
        return TimeSinceLastPressedDown <= withinLastSeconds;
    }

    public bool IsPressedDownLongerThan(float minimumHeldSeconds)
    {
        // Reads the raw hold, so it ignores both faking and the isEnabled flag passed to Update.
        return mTrueIsHeld && TimeSinceLastPressedDown > minimumHeldSeconds;
    }

    public void RegisterOnPressedCallback(Action callback)
    {
        OnPressedCallback += callback;
    }

    public void UnregisterOnPressedCallback(Action callback)
    {
        OnPressedCallback -= callback;
    }

    public void SetRewiredActionOverride(int rewiredAction) 
    {
        // A second override is ignored until ClearRewiredActionOverride runs, so the first one set
        // wins.
        if (mHasRewiredActionOverride) return;

        mRewiredActionOverride    = rewiredAction;
        mHasRewiredActionOverride = true;
    }

    public void ClearRewiredActionOverride() 
    {
        mHasRewiredActionOverride = false;
    }

    private int GetCurrentRewiredAction()
    {
        if (mHasRewiredActionOverride) 
        {
            return mRewiredActionOverride;
        }

        return RewiredAction;
    }

    public void BindStickAction(InputStickAction stickAction)
    {
        mStickActions.Add(stickAction);
    }
}
