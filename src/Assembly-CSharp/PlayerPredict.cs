/*
 * Moves the player ahead by its cached velocity after an update, then puts it back before the next
 * one so simulation starts from the true position. UpdateEnd stores the local position and adds
 * the predicted offset; whichever of UpdateBegin or FixedUpdateBegin runs next restores it. Calls
 * to the API methods compile away unless IMPROVE_LATENCY is defined.
 */
using System;
using System.Diagnostics;
using UnityEngine;

[Serializable]
public class PlayerPredict
{
// BEGIN Inspector

	public bool Enabled = true;

// END Inspector

    private PlayerLogic    mPlayerLogic;
    private VelocityCache  mVelocityCache;

    private bool        mResetTransform;
    // Should always be the .transform.localPosition for consitency
    private Vector3     mPreUpdatePosition;

// BEGIN API

	[Conditional("IMPROVE_LATENCY")]
    public void MyStart(PlayerLogic playerLogic, VelocityCache velocityCache, PlayerGround playerGround)
    {
        mPlayerLogic = playerLogic;
        mVelocityCache = velocityCache;
    }

	[Conditional("IMPROVE_LATENCY")]
    public void FixedUpdateBegin()
    {
        if (mResetTransform)
        {
            mPlayerLogic.transform.localPosition = mPreUpdatePosition;
            mResetTransform = false;
        }
    }

	[Conditional("IMPROVE_LATENCY")]
    public void UpdateBegin()
    {
        if (mResetTransform) 
        {
            mPlayerLogic.transform.localPosition = mPreUpdatePosition;
            mResetTransform = false;
        }
    }

	[Conditional("IMPROVE_LATENCY")]
    public void UpdateEnd()
    {
        if (!Enabled || mPlayerLogic.MyPlayerAsk.IsMovingOnNavMesh)
        {
            return;
        }

        mResetTransform = true;
        mPreUpdatePosition = mPlayerLogic.transform.localPosition;
        Vector3 displacement = mVelocityCache.GetVelocity();
        // Downward velocity is dropped so the prediction never pushes the player down; e.g.
        // velocity (2,-5,0) with a 0.02 s smoothed delta moves it by (0.04,0,0).
        if (displacement.y < 0.0f)
        {
            displacement.y = 0.0f; 
        }
        mPlayerLogic.transform.localPosition += displacement * Time.smoothDeltaTime;
    }

// END API

    public void ForgetPreviousTransforms()
    {

        // Clears the pending restore, so the predicted position is kept as the real one.
        mResetTransform = false;
    }

// END PlayerPredict
}
