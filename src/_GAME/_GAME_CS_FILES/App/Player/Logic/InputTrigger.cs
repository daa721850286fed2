/*
 * Turns an analogue trigger value into a remapped press power plus held, pressed-down and
 * press-count state, with an optional faked power replacing the hardware value.
 */
using System;
using UnityEngine;

[Serializable]
public class InputTrigger
{
    public float RemapTriggerMax = 0.98f;

    public bool isPressedDown;
    public bool isHeld;
    public float pressPower;
    public float TimeSinceLastPressedDown { get; private set; }
    public uint  InputPressedID           { get; private set; }

    private bool mIsHeldLastUpdate;

    private bool  mIsFakedInputEnabled;
    private float mFakedPower;

    public InputTrigger()
    {
        // The timer starts at 0, so IsPressedDownRecently is true during the first frames before
        // any press.
        TimeSinceLastPressedDown = 0;
        InputPressedID = default(uint);
    }

    public void SetFakedInput(bool isEnabled, float fakedPower)
    {
        mIsFakedInputEnabled = isEnabled;
        mFakedPower = fakedPower;
    }

    public void Update(float newPressPower)
    {
        TimeSinceLastPressedDown += Time.deltaTime;

        // Saved before recomputing, so the pressed-down edge compares against last frame.
        mIsHeldLastUpdate = isHeld;

        if (mIsFakedInputEnabled) 
        {
            newPressPower = mFakedPower;
        }

        pressPower = MoveMath.RemapMaxSigned(newPressPower, RemapTriggerMax);
        // Any positive remapped power counts as held, and pressed-down is true only on the frame
        // it turns on.
        isHeld = pressPower > 0;
        isPressedDown = isHeld && !mIsHeldLastUpdate;

        if (isPressedDown) 
        {
            TimeSinceLastPressedDown = 0;
            
            InputPressedID += 1;
        }
    }

    public bool IsPressedDownRecently(float withinLastSeconds) 
    {
        return TimeSinceLastPressedDown <= withinLastSeconds;
    }

    public bool IsPressedDownLongerThan(float minimumHeldSeconds)
    {
        return isHeld && TimeSinceLastPressedDown > minimumHeldSeconds;
    }
}
