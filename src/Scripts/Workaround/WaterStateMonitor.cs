/*
 * Each physics step, asks a WaterTracker for the water surface at the object and turns the depth
 * below it into a WaterDepth zone. It then dispatches enter and exit submerged events on the
 * object's own dispatcher. The zone, surface position and submerged flag persist between steps, so
 * the queries report the last fixed step's result. SetOutOfWater and SetInWater force a zone and
 * tracker mode, which the next step re-evaluates. The tracker is started in Start, before its
 * first update.
 */
using System;
using UnityEngine;

/// <summary>
/// Marker events with no data, raised once per transition into or out of the submerged state.
/// </summary>
public class WaterStateMonitorEnterSubmergedEvent : EventParams
{

}

public class WaterStateMonitorExitSubmergedEvent : EventParams
{

}

[Serializable()]
public class WaterStateMonitor : MonoBehaviour
{
    public DevBool IsDebugDrawEnabled = false;

    /// <summary>
    /// Builds a sentinel surface position this far below the object; a surface equal to the
    /// sentinel means no water was found.
    /// </summary>
    private const float DepthToAppearAboveWaterWhenNoWaterFound = 1000.0f;

    public WaterDepth WaterDepthSettings;
    public WaterTracker MyWaterTracker;
    

    private ObjectEventDispatcher mObjectEventDispatcher;

    private Vector3 mSurfacePosition;
    private bool mIsSurfacePositionValid;
    private WaterDepth.DepthZone mDepthZone;
    private bool mIsSubmerged = false;


    private void Awake()
    {
        mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
    }

    void Start()
    {
        mDepthZone = WaterDepth.DepthZone.Null;

        // Before the first physics step the surface is placed far below, so GetYDistanceUnderwater
        // reads strongly negative.
        mSurfacePosition.y = -DepthToAppearAboveWaterWhenNoWaterFound;

        MyWaterTracker.MyStart(this.gameObject);
    }

    void FixedUpdate()
    {
        MyWaterTracker.MyFixedUpdate(this.transform.position);

        Vector3 errorWaterPosition = this.transform.position + (Vector3.down * DepthToAppearAboveWaterWhenNoWaterFound);

        // The tracker returns the sentinel when it has no surface, so comparing against the
        // sentinel sets the validity flag. For an object at y 5 the sentinel is at y -995.
        MyWaterTracker.IsValidWaterSurfacePosition(out mSurfacePosition, errorWaterPosition);
        mIsSurfacePositionValid = mSurfacePosition != errorWaterPosition;
        if (mIsSurfacePositionValid)
        {
            mDepthZone = WaterDepthSettings.GetDepthZone(GetYDistanceUnderwater());
        }
        // In case something hasn't set it to Above Water Out of Water
        else if (IsMeasureShallowerThan(WaterDepth.DepthZone.SwimUnder))
        {
            // SwimUnder is kept when no water is found, so a zone forced by SetInWater lasts until
            // a surface is measured. Any shallower zone drops to AboveAwater.
            mDepthZone = WaterDepth.DepthZone.AboveAwater;
        }

        // Entering needs SwimUnder and leaving needs Paddling or shallower. HalfSubmerged
        // therefore keeps the current state, so the events do not alternate around a single
        // threshold.
        if (mIsSubmerged)
        {
            if (IsUnderwaterDepthIndicatingUnderwaterSwimExit())
            {
                mObjectEventDispatcher.Dispatch<WaterStateMonitorExitSubmergedEvent>();
                mIsSubmerged = false;
            }
        }
        else
        {
            if (IsUnderwaterDepthIndicatingUnderwaterSwimEnter())
            {
                mObjectEventDispatcher.Dispatch<WaterStateMonitorEnterSubmergedEvent>();
                mIsSubmerged = true;
            }
        }

        if (IsDebugDrawEnabled && GetIsSurfacePositionValid())
        {
            WaterDepthSettings.DevDrawDepths(this.transform.position, GetYDistanceUnderwater());
        }
    }

    public WaterDepth.DepthZone GetDepthZone()
    {
        return mDepthZone;
    }

    /// <summary>
    /// Compares the enum's integer values, so Null counts as shallower than every zone.
    /// </summary>
    public bool IsMeasureSameOrDeeperThan(WaterDepth.DepthZone depthZoneLimit)
    {
        return (int)mDepthZone >= (int)depthZoneLimit;
    }

    public bool IsMeasureDeeperThan(WaterDepth.DepthZone depthZoneLimit)
    {
        return (int)mDepthZone > (int)depthZoneLimit;
    }

    public bool IsMeasureSameOrShallowerThan(WaterDepth.DepthZone depthZoneLimit)
    {
        // Note: I checked, but it isn't possible for us to just check greater than, we have so many things that use this functionality and they all call different values. Some call by ones, some call by a higher value e.g. SwimUnder...
        return(int)mDepthZone <= (int)depthZoneLimit;
    }

    public bool IsMeasureShallowerThan(WaterDepth.DepthZone depthZoneLimit)
    {
        return (int)mDepthZone < (int)depthZoneLimit;
    }

    public bool IsNearWaterSurface()
    {
        return IsMeasureSameOrShallowerThan(WaterDepth.DepthZone.Paddling);
    }

    public bool IsPaddlingRequired()
    {
        return IsMeasureSameOrDeeperThan(WaterDepth.DepthZone.Paddling);
    }

    public bool IsUnderwaterSwimRequired_deprecated()
    {
        return IsMeasureSameOrDeeperThan(WaterDepth.DepthZone.SwimUnder) && !IsSurfaceOnlyWater();
    }

    public bool IsUnderwaterDepthIndicatingUnderwaterSwimEnter()
    {
        return IsMeasureSameOrDeeperThan(WaterDepth.DepthZone.SwimUnder);
    }

    public bool IsUnderwaterDepthIndicatingUnderwaterSwimExit()
    {
        return IsMeasureSameOrShallowerThan(WaterDepth.DepthZone.Paddling);
    }

    public bool IsUnderwaterDepthIndicatingUnderwaterOrPaddlingSwimEnter()
    {
        return IsMeasureSameOrDeeperThan(WaterDepth.DepthZone.Paddling);
    }

    public bool IsUnderwaterDepthIndicatingUnderwaterOrPaddlingSwimExit()
    {
        return IsMeasureSameOrShallowerThan(WaterDepth.DepthZone.Wading);
    }

    public float GetYDistanceUnderwater()
    {
        // Positive when the object is below the surface: surface y 10 and object y 8.5 give 1.5,
        // which is HalfSubmerged.
        return mSurfacePosition.y - transform.position.y;
    }

    public float GetWaterSurfaceY()
    {
        return mSurfacePosition.y;
    }

    public bool GetIsSurfacePositionValid()
    {
        // Also false while the object is inactive in the hierarchy, even if the last measurement
        // found water.
        return mIsSurfacePositionValid && this.gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Marks the surface invalid, so the zone set here holds until the next FixedUpdate measures
    /// again.
    /// </summary>
    public void SetOutOfWater()
    {
        mDepthZone = WaterDepth.DepthZone.AboveAwater;
        mIsSurfacePositionValid = false;

        MyWaterTracker.SetOutOfWater();
    }

    public void SetInWater()
    {
        mDepthZone = WaterDepth.DepthZone.SwimUnder;
        mIsSurfacePositionValid = false;

        MyWaterTracker.SetInWater();
    }

    public bool IsSurfaceOnlyWater()
    {
        return MyWaterTracker.IsSurfaceOnlyWater();
    }
}
