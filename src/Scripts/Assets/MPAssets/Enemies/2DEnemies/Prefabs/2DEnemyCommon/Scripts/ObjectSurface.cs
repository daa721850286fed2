/*
 * Tracks the surface an object stands on by polling an IObjectSurfaceDetector in FixedUpdate, and
 * publishes movement and effects settings through the object's ObjectEventDispatcher. Movement
 * settings come from the first registered override that matches the current surface, or else from
 * the surface itself. An ObjectSurfaceChangedEvent is sent whenever the detected surface changes,
 * and also when adding or removing an override changes the movement settings. The component stays
 * disabled until a detector is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectSurfaceChangedEvent : EventParams
{
    public ObjectSurfaceMovementSettings SurfaceMovementSettings;
    public ObjectSurfaceEffectsSettings SurfaceEffectsSettings;
}

public class ObjectSurfaceTracker : MonoBehaviour
{
    /// <summary>
    /// Null while no surface is detected.
    /// </summary>
    public ObjectSurfaceMovementSettings SurfaceMovementSettings { get; private set; }
    public ObjectSurfaceEffectsSettings SurfaceEffectsSettings
    {
        get
        {
            if (!mSurfaceSettings)
            {
                return null;
            }

            return mSurfaceSettings.Effects;
        }
    }

    private ObjectSurfaceSettings mSurfaceSettings;
    private ObjectEventDispatcher mObjectEventDispatcher;
    private IObjectSurfaceDetector mObjectSurfaceDetector;
    private ObjectSurfaceChangedEvent mObjectSurfaceChangedEvent = new ObjectSurfaceChangedEvent();
    private List<ObjectSurfaceMovementSettingsOverride> mMovementSettingsOverrides = new List<ObjectSurfaceMovementSettingsOverride>();

    void Awake()
    {
        mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        enabled = false;
    }

    void FixedUpdate()
    {
        CheckSurface();    
    }

    public void SetObjectSurfaceDetector(IObjectSurfaceDetector objectSurfaceDetector)
    {
        mObjectSurfaceDetector = objectSurfaceDetector;
        // A null detector stops polling, and CheckSurface then clears the current surface at once.
        enabled = (mObjectSurfaceDetector != null);
        CheckSurface();
    }

    public bool IsOnSurface()
    {
        return mSurfaceSettings != null;
    }

    private void CheckSurface()
    {
        var surfaceSettings = mObjectSurfaceDetector == null ? null : mObjectSurfaceDetector.GetObjectSurfaceSettings();
        // Settings are compared by reference, so the event fires only when the surface changes.
        if (surfaceSettings != mSurfaceSettings)
        {
            mSurfaceSettings = surfaceSettings;
            UpdateMovementSettings();
            SendObjectSurfaceChangedEvent();
        }
    }

    public bool IsOnStickySurface()
    {
        return IsOnSurface() && 
            SurfaceMovementSettings.SurfaceType == SurfaceType.Sticky;
    }

    public void AddMovementSettingsOverride(ObjectSurfaceMovementSettingsOverride movementSettingsOverride)
    {
        // Adding the same override twice is ignored.
        if (mMovementSettingsOverrides.Contains(movementSettingsOverride))
        {
            return;
        }

        mMovementSettingsOverrides.Add(movementSettingsOverride);

        if (UpdateMovementSettings())
        {
            SendObjectSurfaceChangedEvent();
        }
    }

    public void RemoveMovementSettingsOverride(ObjectSurfaceMovementSettingsOverride movementSettingsOverride)
    {
        // Removing an absent override changes nothing; the event fires only if the movement
        // settings actually change.
        mMovementSettingsOverrides.Remove(movementSettingsOverride);

        if (UpdateMovementSettings())
        {
            SendObjectSurfaceChangedEvent();
        }
    }

    private void SendObjectSurfaceChangedEvent()
    {
        // The single event instance is refilled before every dispatch.
        mObjectSurfaceChangedEvent.SurfaceMovementSettings = SurfaceMovementSettings;
        mObjectSurfaceChangedEvent.SurfaceEffectsSettings = SurfaceEffectsSettings;
        mObjectEventDispatcher.Dispatch(mObjectSurfaceChangedEvent);
    }

    private ObjectSurfaceMovementSettings GetMovementSettingsForSurface(ObjectSurfaceSettings objectSurfaceSettings)
    {
        // First match wins, so a second override for the same surface has no effect until the
        // first is removed.
        for (int i = 0; i < mMovementSettingsOverrides.Count; ++i)
        {
            var movementSettingsOverride = mMovementSettingsOverrides[i];
            if (movementSettingsOverride.ObjectSurfaceSettings == objectSurfaceSettings)
            {
                return movementSettingsOverride.Override;
            }
        }

        return objectSurfaceSettings.Movement;
    }

    /// <summary>
    /// Returns true only when the movement settings reference changes, which tells the caller to
    /// send the event.
    /// </summary>
    private bool UpdateMovementSettings()
    {
        var newMovementSettings = mSurfaceSettings ? GetMovementSettingsForSurface(mSurfaceSettings) : null;

        if (SurfaceMovementSettings == newMovementSettings)
        {
            return false;
        }

        SurfaceMovementSettings = newMovementSettings;
        return true;
    }
}
