/*
 * Checks the surface under the player each fixed update and dispatches enter and exit grounded
 * events when that changes. While grounded it registers itself with the ObjectSurfaceTracker, so
 * the tracker can read the current surface settings. Water events from the object dispatcher pause
 * this check: entering water forces an exit from grounded and clears the surface, and leaving
 * water re-checks at once. Water transitions are dispatched again both on the object dispatcher
 * and on the global EventDispatcher. MyStart must run before MyFixedUpdate, and MyOnDestroy
 * removes the subscriptions it adds.
 */
using System;
using UnityEngine;

/// <summary>
/// Tracks when the player enters or exits being grounded
///  and when entering/exiting water.
/// </summary>
[System.Serializable]
public class PlayerGroundTracker : IObjectSurfaceDetector
{
    private PlayerGround mPlayerGround;
    private ObjectSurfaceTracker mObjectSurfaceTracker;
    private ObjectEventDispatcher mObjectEventDispatcher;
    /// <summary>
    /// Event instances are built once and reused for every dispatch; MyStart ties the water ones to
    /// the tracker's GameObject.
    /// </summary>
    private EnterGroundedEvent mEnterGroundedEvent = new EnterGroundedEvent();
    private EnterSubmergedInWaterEvent mEnterSubmergedInWaterEvent;
    private ExitSubmergedInWaterEvent mExitSubmergedInWaterEvent;
    private ObjectSurfaceSettings mGroundSurfaceSettings;
    private bool mIsSubmergedInWater;

    public ObjectSurfaceSettings GetObjectSurfaceSettings()
    {
        return mGroundSurfaceSettings;
    }

    public void MyStart( PlayerGround playerGround
                       , ObjectSurfaceTracker objectSurfaceTracker
                       , ObjectEventDispatcher objectEventDispatcher
                       )
    {
        mPlayerGround = playerGround;
        mObjectSurfaceTracker = objectSurfaceTracker;
        mObjectEventDispatcher = objectEventDispatcher;

        mEnterSubmergedInWaterEvent = new EnterSubmergedInWaterEvent
        {
            GameObject = objectSurfaceTracker.gameObject,
        };
        mExitSubmergedInWaterEvent = new ExitSubmergedInWaterEvent
        {
            GameObject = objectSurfaceTracker.gameObject,
        };

        mObjectEventDispatcher.Subscribe<WaterStateMonitorEnterSubmergedEvent>(OnEnterSubmergedInWaterEvent);
        mObjectEventDispatcher.Subscribe<WaterStateMonitorExitSubmergedEvent>(OnExitSubmergedInWaterEvent);
    }

    public void MyOnDestroy()
    {
        mObjectEventDispatcher.Unsubscribe<WaterStateMonitorEnterSubmergedEvent>(OnEnterSubmergedInWaterEvent);
        mObjectEventDispatcher.Unsubscribe<WaterStateMonitorExitSubmergedEvent>(OnExitSubmergedInWaterEvent);
    }

    public void MyFixedUpdate()
    {
        if (mIsSubmergedInWater) return;
        
        CheckForGrounded();
    }

    private void CheckForGrounded()
    {
        // Read before the settings are refreshed, so events fire only on a change of state, not on
        // every fixed update.
        var wasGrounded = IsGrounded();

        mGroundSurfaceSettings = mPlayerGround.GetGroundSurfaceSettings();

        // Check if we're walking on a surface
        if (mGroundSurfaceSettings)
        {
            if (!wasGrounded) 
            {
                mObjectSurfaceTracker.SetObjectSurfaceDetector(this);
                mObjectEventDispatcher.Dispatch(mEnterGroundedEvent);
            }
        }
        else if (wasGrounded) 
        {
            mObjectSurfaceTracker.SetObjectSurfaceDetector(null);
            mObjectEventDispatcher.Dispatch<ExitGroundedEvent>();
        }
    }

    public bool IsGrounded()
    {
        return mGroundSurfaceSettings != null;
    }

    #region EventHandling

    private void OnEnterSubmergedInWaterEvent(WaterStateMonitorEnterSubmergedEvent eventParams)
    {
        mIsSubmergedInWater = true;

        // Handled before the settings are cleared, so IsGrounded still reflects the old state
        // here.
        if (IsGrounded()) 
        {
            mObjectSurfaceTracker.SetObjectSurfaceDetector(null);
            mObjectEventDispatcher.Dispatch<ExitGroundedEvent>();
        }

        mObjectEventDispatcher.Dispatch(mEnterSubmergedInWaterEvent);

        EventDispatcher<EnterSubmergedInWaterEvent>.Dispatch(mEnterSubmergedInWaterEvent);

        mGroundSurfaceSettings = null;
    }

    private void OnExitSubmergedInWaterEvent(WaterStateMonitorExitSubmergedEvent eventParams)
    {
        mIsSubmergedInWater = false;

        mObjectEventDispatcher.Dispatch(mExitSubmergedInWaterEvent);
        EventDispatcher<ExitSubmergedInWaterEvent>.Dispatch(mExitSubmergedInWaterEvent);

        // Checked right away, so a player leaving water onto ground becomes grounded without
        // waiting for the next fixed update.
        CheckForGrounded();
    }

    #endregion
}
