using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerSpeedSets
{
    public DevBool IsLoggingPushPop;

    /// <summary>
    /// Number from which we see it as WTF?
    /// </summary>
    private const int sizeWorryLimit = 3;

    // Manifest Speed Sets
    public SpeedSet Speed2DDefault;
    public SpeedSet Speed2DMaxBoost;
    public SpeedSet Speed3DDefault;

    /// <summary>
    /// Stack of speed sets whose last element is the current one. MyStart pushes Speed3DDefault, so
    /// it is non-empty until pops outnumber pushes.
    /// </summary>
    private List<SpeedSet> mSpeedStack;
    private ObjectSurfaceTracker mObjectSurfaceTracker;

    public PlayerSpeedSets()
	{
	}

    public void MyStart(
        ObjectSurfaceTracker objectSurfaceTracker, 
        PlayerLogic playerLogic)
    {
        mObjectSurfaceTracker = objectSurfaceTracker;

        mSpeedStack = new List<SpeedSet>();

        // Push default Roll speed.
        Push(Speed3DDefault);
    }

    public void Push(SpeedSet newSpeedSet)
    {
        mSpeedStack.Add(newSpeedSet);

        if(IsLoggingPushPop)
        {
        }
    }

    /// <summary>
    /// Pushes and pops must pair in LIFO order, since the top entry is removed whatever set is
    /// passed.
    /// </summary>
    public void Pop(SpeedSet exectedSpeedSetToRemove)
    {
        if(IsLoggingPushPop)
        {
        }

        // Remove (HAX)
        mSpeedStack.RemoveAt(mSpeedStack.Count - 1);
    }

    public float GetMaxRunSpeed2D()
    {
        return Speed2DDefault.MaxSpeed;
    }

    public float GetMaxBoostedSpeed2D()
    {
        return Speed2DMaxBoost.MaxSpeed;
    }

    /// <summary>
    /// The 3D boost reads the 2D boost set.
    /// </summary>
    public float GetMaxBoostedSpeed3D()
    {
        // For now, just re-use 2D variant
        return GetMaxBoostedSpeed2D();
    }

    /// <summary>
    /// Throws if the stack is empty, or is null before MyStart.
    /// </summary>
    public SpeedSet GetCurrentSpeedSet()
    {
        return mSpeedStack[mSpeedStack.Count - 1];
    }

    public float GetCurrentMaxSpeed()
    {
        SpeedSet speedSet = GetCurrentSpeedSet();
        return GetSpeedBasedOnCurrentSurface(speedSet);
    }

    /// <summary>
    /// Don't use this priorly, as this 'knows' about PlayerMotion, not specific to one thing.
    /// Scale the given max boost by the surface motion scalar.
    /// </summary>
    public float GetMaxSpeedBoostBasedOnCurrentSurface(float maxSpeedBoost)
    {
        float maxBoostSpeed = maxSpeedBoost;
        ObjectSurfaceMovementSettings objectSurfaceSettings = mObjectSurfaceTracker.SurfaceMovementSettings;
        // Unity object truth test: false when there is no surface settings object, leaving the
        // boost unscaled.
        if (objectSurfaceSettings)
        {
            maxBoostSpeed *= objectSurfaceSettings.MaxSpeedBoostScalar;
        }
        return maxBoostSpeed;
    }

    /// <summary>
    /// Get speed from given speed set, scaled by the current surface we're standing on.
    /// Note: Do not vary the state speed sets themselves.
    /// </summary>
    public float GetSpeedBasedOnCurrentSurface(SpeedSet speedSet)
    {
        return GetSpeedForSurface(speedSet, mObjectSurfaceTracker.SurfaceMovementSettings);
    }

    /// <summary>
    /// Reads Speed2DDefault, not the top of the stack.
    /// </summary>
    public float GetDefaultSpeedBasedOnCurrentSurface()
    {
        return GetSpeedForSurface(Speed2DDefault, mObjectSurfaceTracker.SurfaceMovementSettings);
    }

    /// <summary>
    /// Don't use this priorly, as this 'knows' about PlayerMotion, not specific to one thing.
    /// Don't use this outside of PlayerMotion or subscribers of PlayerMotion.
    /// </summary>
    public float GetSpeedForSurface(
        SpeedSet speedSet,
        ObjectSurfaceMovementSettings objectSurfaceSettings)
    {
        // Take move scalar into account.
        float speed = speedSet.MaxSpeed;
        // No surface settings means the raw MaxSpeed. Example: MaxSpeed 8 with MoveSpeedScalar 0.5
        // gives 4.
        if (objectSurfaceSettings)
        {
            speed *= objectSurfaceSettings.MoveSpeedScalar;
        }
        return speed;
    }

    public string DevGetPlayerStatsMessage()
    {
        string playerSpeedSetsMessage = "SpeedSets: Max Speed = " + GetCurrentMaxSpeed();
        SpeedSet speedSetCurrent = GetCurrentSpeedSet();
        float maxSpeedCurrent = speedSetCurrent.MaxSpeed;                
        string speedSetCurrentFmt = "SpeedSet={" +
            "MaxSpeed=" + maxSpeedCurrent +
            "}";

        return playerSpeedSetsMessage + "    " + speedSetCurrentFmt;
    }

}
