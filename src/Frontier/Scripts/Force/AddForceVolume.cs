/*
 * Pushes every RigidbodyMover inside the box trigger along the volume's forward axis.
 * OnTriggerEnter registers a mover in mUsers, subscribes to its OnDisableNotifier and sends an
 * enter event. FixedUpdate adds GetForce to each registered mover's velocity each physics step.
 * OnTriggerExit, OnUserDisabled and OnDisable all remove users through RemoveUserAt, which
 * unsubscribes, sends the exit event and drops the entry. The component is enabled only while
 * mUsers has entries. Force strength is interpolated from StartForce to EndForce by position along
 * the box's z axis, and for player movers it tapers as their cached velocity in that direction
 * builds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

[DisallowMultipleComponent]
[RequireComponent(typeof(BoxCollider))]
public class AddForceVolume : MonoBehaviour
{
    [Header("Logging to Screen / Console")]
    public DevBool IsActiveForcesScreenLogEnabled;
    public DevFloat ActiveForcesScreenLogY = 100f;
    public DevBool IsLoggingEnterExitEnabled;

    [Header("Force Settings")]
    [FormerlySerializedAs("Force")]
    public float StartForce = 5.0f;
    [FormerlySerializedAs("Force")]
    public float EndForce = 5.0f;
    [HideInInspector] // TEMP_SERIALIZED_INTERPOLATOR
    public ETweens InterpolatorType = ETweens.Linear; // TEMP_SERIALIZED_INTERPOLATOR
    public AddForceBehaviour ForceBehaviour;
    public TweenCurve Interpolator;

    private BoxCollider           mCollider;
    private TweenInterpolator     mInterpolator;
    /// <summary>
    /// One entry is added per trigger enter with no duplicate check, so a mover with several
    /// non-trigger colliders can appear more than once.
    /// </summary>
    private List<User>            mUsers                      = new List<User>(5);
    /// <summary>
    /// Cached once in Awake so every Subscribe and Unsubscribe call passes the same delegate
    /// object.
    /// </summary>
    private Action<OnDisableNotifier> mOnDisableNotifierCallback;

    private EnterForceVolumeEvent mEnterForceVolumeEvent      = new EnterForceVolumeEvent();
    private ExitForceVolumeEvent  mExitForceVolumeEvent       = new ExitForceVolumeEvent();

    /// <summary>
    /// Components looked up once on enter; UserSettings and ObjectEventDispatcher may be null.
    /// </summary>
    private struct User
    {
        public RigidbodyMover RigidbodyMover;
        public OnDisableNotifier OnDisableNotifier;
        public ForceVolumeUserSettings UserSettings;
        public ObjectEventDispatcher ObjectEventDispatcher;
    }
    
    private void Awake()
    {
        // Clean up from being serialized json rather than guaranteed number
        if (Interpolator.TweenType == ETweens.InOutSine && InterpolatorType != ETweens.InOutSine) // TEMP_SERIALIZED_INTERPOLATOR
        {
            Interpolator.TweenType = InterpolatorType; // TEMP_SERIALIZED_INTERPOLATOR
        }

        mCollider             = this.GetComponentWithAssert<BoxCollider>();
        mInterpolator         = TweenInterpolator.CreateInterpolator(Interpolator);
        mOnDisableNotifierCallback = OnUserDisabled;

        // Starts disabled; OnTriggerEnter switches the component on when the first user arrives.
        enabled = false;
    }
    
    private void OnTriggerEnter(Collider other)
    {
        // Trigger colliders and colliders without a rigidbody are skipped. The mover is looked up
        // on the rigidbody's object, so child colliders of a mover still count.
        if (other.isTrigger == true || other.attachedRigidbody == null)
            return;

        RigidbodyMover rigidbodyMover = other.attachedRigidbody.GetComponent<RigidbodyMover>();
        if (rigidbodyMover == null) return;     // Not everything with a rigidbody should be affected by the force volume
        OnDisableNotifier onDisableNotifier = rigidbodyMover.GetComponentWithAssert<OnDisableNotifier>();
        if (onDisableNotifier == null) return;  // Just making sure we clean up on disable

        onDisableNotifier.Subscribe(mOnDisableNotifierCallback);

        ForceVolumeUserSettings userSettings = rigidbodyMover.GetComponent<ForceVolumeUserSettings>();
        ObjectEventDispatcher objectEventDispatcher = rigidbodyMover.GetComponent<ObjectEventDispatcher>();
        if (objectEventDispatcher != null)
        {
            // The single event instance is refilled with this volume before each dispatch.
            mEnterForceVolumeEvent.AddForceVolume = this;
            objectEventDispatcher.Dispatch(mEnterForceVolumeEvent);
        }

        mUsers.Add(new User
        {
            RigidbodyMover = rigidbodyMover, 
            OnDisableNotifier = onDisableNotifier,
            UserSettings = userSettings,
            ObjectEventDispatcher = objectEventDispatcher
        });

        enabled = true;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.isTrigger == true || other.attachedRigidbody == null)
            return;

        RigidbodyMover rigidbodyMover = other.attachedRigidbody.GetComponent<RigidbodyMover>();
        if (rigidbodyMover == null) return;     // Not everything with a rigidbody should be affected by the force volume
        int userIndex = FindUserIndex(rigidbodyMover);
        if (userIndex < 0) return;
        // The force at the mover's current position is handed to AddToExitVelocity before the
        // entry is removed. Only the first matching entry is removed on each exit.
        rigidbodyMover.AddToExitVelocity(GetForce(rigidbodyMover));
        RemoveUserAt(userIndex);
    }

    private void OnDisable()
    {
        // While paused, disabling keeps every user and subscription. Otherwise users are removed
        // from last to first, so RemoveAt never shifts an index that is still to be visited.
        if (Singleton<PauseController>.instance.IsPaused == true) return;
        for (int userIndex = mUsers.Count - 1; userIndex >= 0; --userIndex)
        {
            RemoveUserAt(userIndex);
        }
        mUsers.Clear();
    }

    public void FixedUpdate()
    {
        for (int userIndex = 0; userIndex < mUsers.Count; ++userIndex)
        {
            User user = mUsers[userIndex];
            // Only a mover's first entry applies force, so duplicate entries from several
            // colliders do not multiply the push.
            if (FindUserIndex(user.RigidbodyMover) != userIndex)
                continue;
            // A mover without ForceVolumeUserSettings is always affected.
            if (user.UserSettings != null && user.UserSettings.IsAffectedByForce == false)
                continue; 
            Vector3 force = GetForce(user.RigidbodyMover);
            user.RigidbodyMover.AddToVelocity(force);
        }
    }

    private int FindUserIndex(RigidbodyMover rigidbodyMover)
    {
        for (int userIndex = 0; userIndex < mUsers.Count; ++userIndex)
        {
            if (mUsers[userIndex].RigidbodyMover == rigidbodyMover)
                return userIndex;
        }
        return -1;
    }

    private int FindUserIndex(OnDisableNotifier onDisableNotifier)
    {
        for (int userIndex = 0; userIndex < mUsers.Count; ++userIndex)
        {
            if (mUsers[userIndex].OnDisableNotifier == onDisableNotifier)
                return userIndex;
        }
        return -1;
    }

    private void RemoveUserAt(int userIndex)
    {
        User user = mUsers[userIndex];
        user.OnDisableNotifier.Unsubscribe(mOnDisableNotifierCallback);
        if (user.ObjectEventDispatcher != null)
        {
            mExitForceVolumeEvent.AddForceVolume = this;
            user.ObjectEventDispatcher.Dispatch(mExitForceVolumeEvent);
        }

        mUsers.RemoveAt(userIndex);
        // Recomputed after every removal, so the component switches off once the last user leaves.
        enabled = mUsers.Count > 0;
    }
    
    /// <summary>
    /// Includes extension to build up to max velocity in direction of force
    /// so you can't accelerate forever in direction of force
    /// </summary>
    public Vector3 GetForce(RigidbodyMover rigidbodyMover)
    {
        var forceAtPosition = GetForceAtPosition(rigidbodyMover.Rigidbody.position);

        // Tapering applies only to player movers whose cached velocity does not point against the
        // force. Example: force magnitude 10 and min proportion 0.2 give minForce 2. A projected
        // velocity of 4 gives Lerp(10, 0, 0.4) = 6, so the result is the force direction times 6.
        // A projected velocity of 12 clamps the lerp to 0, which is raised to minForce 2.
        if (forceAtPosition.IsNotZero() && GetAdditionalVelocity(rigidbodyMover, out Vector3 additionalVelocity) && Vector3.Dot(additionalVelocity, forceAtPosition) >= 0f)
        {
            float maxForce = forceAtPosition.magnitude;
            float minForce = maxForce * GetMinForceProportion();
            Vector3 projectedVel = Vector3.Project(additionalVelocity, forceAtPosition);
            float additionalScalar = Mathf.Lerp(maxForce, 0f, projectedVel.magnitude / maxForce);
            additionalScalar = Math.Max(additionalScalar, minForce);
            forceAtPosition = forceAtPosition / maxForce * additionalScalar;
        }

        return forceAtPosition;
    }
    
    private bool GetAdditionalVelocity(RigidbodyMover rigidbodyMover, out Vector3 additionalVelocity)
    {
        if (rigidbodyMover is PlayerRigidbodyMover playerRigidbodyMover)
        {
            additionalVelocity = playerRigidbodyMover.GetVelocityCacheVelocity();
            return true;
        }
        additionalVelocity = Vector3.zero;
        return false;
    }

    private float GetMinForceProportion()
    {
        // With no ForceBehaviour the proportion is 1, so minForce equals maxForce and GetForce
        // never reduces the force.
        return ForceBehaviour == null ? 1f : ForceBehaviour.MinForceProportion;
    }

    private Vector3 GetForceAtPosition(Vector3 position)
    {
        float normalisedPosition = GetNormalisedPosition(position);
        return transform.forward * GetForceForNormalisedPosition(normalisedPosition);
    }

    private float GetForceForNormalisedPosition(float normalisedPosition)
    {
        // LerpUnclamped means a GetT result outside 0..1 extrapolates beyond StartForce and
        // EndForce.
        return Mathf.LerpUnclamped(StartForce, EndForce, mInterpolator.GetT(normalisedPosition, 1f, Interpolator.TweenType));
    }

    private float GetVolumeLength()
    {
        return mCollider.size.z;
    }

    private float GetNormalisedPosition(Vector3 position)
    {
        // Local z is measured from the transform origin, ignoring the collider's center. Example:
        // with size.z 10, local z of -5, 0 and 5 map to 0, 0.5 and 1.
        position = transform.InverseTransformPoint(position);
        position.z += GetVolumeLength() * 0.5f;
        position.z /= GetVolumeLength();
        return position.z;
    }

    private void OnUserDisabled(OnDisableNotifier onDisableNotifier)
    {
        int userIndex = FindUserIndex(onDisableNotifier);
        if (userIndex < 0) return;
        RemoveUserAt(userIndex);
    }
}

/// <summary>
/// Dispatched on an entering mover's ObjectEventDispatcher, carrying the volume it entered.
/// </summary>
public class EnterForceVolumeEvent : EventParams
{
    public AddForceVolume AddForceVolume { get; set; }
}

/// <summary>
/// Dispatched from RemoveUserAt on a leaving mover's dispatcher, carrying the volume it left.
/// </summary>
public class ExitForceVolumeEvent : EventParams
{
    public AddForceVolume AddForceVolume { get; set; }
}
