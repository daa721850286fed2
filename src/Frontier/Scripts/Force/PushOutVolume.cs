/*
 * Pushes RigidbodyMovers horizontally while they are inside a cylinder standing on the volume's
 * origin, with the box collider resized in Awake to enclose that cylinder. Users are tracked the
 * same way as in AddForceVolume: enter registers and subscribes to the OnDisableNotifier, exit or
 * disable removes, and the component is enabled only while users remain. No enter or exit events
 * are sent, and leaving adds no exit velocity. Force is strongest on the cylinder's axis and falls
 * to zero at ForceCylinderRadius, shaped by the tween curve. It points from the volume toward the
 * nearest ForceTowardsTransforms entry, or straight outward from the axis when none is picked.
 */
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(BoxCollider))]
public class PushOutVolume : MonoBehaviour
{
    [Header("Logging to Screen / Console")]
    public DevBool IsDrawPushOutCylinderEnabled;
    public DevBool IsActiveForcesScreenLogEnabled;
    public DevFloat ActiveForcesScreenLogY = 100f;
    public DevBool IsLoggingEnterExitEnabled;

    [Header("Force Settings")]
    public float ForceStrength = 25.0f;
    public Transform[] ForceTowardsTransforms;
    public float ForceCylinderRadius;
    public float ForceCylinderHeight;
    public TweenCurve Interpolator;

    /// <summary>
    /// Unity does not serialize this private field, so Awake's substitution always uses OutCubic.
    /// </summary>
    private ETweens InterpolatorType = ETweens.OutCubic; // TEMP_SERIALIZED_INTERPOLATOR
    private BoxCollider       mCollider;
    private TweenInterpolator mInterpolator;
    private List<User>        mUsers = new List<User>(5);
    private System.Action<OnDisableNotifier> mOnDisableNotifierCallback;

    private struct User
    {
        public RigidbodyMover       RigidbodyMover;
        public OnDisableNotifier    OnDisableNotifier;
        public ForceVolumeUserSettings     UserSettings;
        public ObjectEventDispatcher ObjectEventDispatcher;
    }
    
    private void Awake()
    {
        // Clean up from being serialized json rather than guaranteed number
        if (Interpolator.TweenType == ETweens.InOutSine && InterpolatorType != ETweens.InOutSine) // TEMP_SERIALIZED_INTERPOLATOR
        {
            Interpolator.TweenType = InterpolatorType; // TEMP_SERIALIZED_INTERPOLATOR
        }

        mCollider        = this.GetComponentWithAssert<BoxCollider>();
        mInterpolator    = TweenInterpolator.CreateInterpolator(Interpolator);
        mOnDisableNotifierCallback = OnUserDisabled;
        // Runs in Awake, so any box size set in the editor is replaced by the cylinder's bounds.
        UpdateColliderToMatchCylinder();
        enabled = false;
    }
    
    private void OnTriggerEnter(Collider other)
    {
        if (other.isTrigger == true)
            return;

        // The mover is looked up on the entering collider's own object, not on its attached
        // rigidbody as AddForceVolume does.
        RigidbodyMover rigidbodyMover = other.GetComponent<RigidbodyMover>();
        if (rigidbodyMover == null) return;     // Not everything with a rigidbody should be affected by the force volume
        OnDisableNotifier onDisableNotifier = rigidbodyMover.GetComponentWithAssert<OnDisableNotifier>();
        onDisableNotifier.Subscribe(mOnDisableNotifierCallback);

        ForceVolumeUserSettings userSettings = rigidbodyMover.GetComponent<ForceVolumeUserSettings>();
        ObjectEventDispatcher objectEventDispatcher = rigidbodyMover.GetComponent<ObjectEventDispatcher>();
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
        if (other.isTrigger == true)
            return;

        RigidbodyMover rigidbodyMover = other.GetComponent<RigidbodyMover>();
        if (rigidbodyMover == null) return;
        int userIndex = FindUserIndex(rigidbodyMover);
        if (userIndex < 0) return;
        RemoveUserAt(userIndex);
    }

    private void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused == true) return;
        for (int userIndex = mUsers.Count - 1; userIndex >= 0; --userIndex)
        {
            RemoveUserAt(userIndex);
        }
        mUsers.Clear();
    }

    private void UpdateColliderToMatchCylinder()
    {
        // Example: radius 2 and height 3 give center (0, 1.5, 0) and size (4, 3, 4), so the box
        // rises from the transform origin.
        mCollider.center = new Vector3(0f, ForceCylinderHeight * 0.5f, 0f);
        mCollider.size = new Vector3(ForceCylinderRadius * 2f, ForceCylinderHeight, ForceCylinderRadius * 2f);
    }
    
    public void FixedUpdate()
    {
        for (int userIndex = 0; userIndex < mUsers.Count; ++userIndex)
        {
            User user = mUsers[userIndex];
            // Only a mover's first entry applies force, so duplicate entries from repeated enters
            // do not stack.
            if (FindUserIndex(user.RigidbodyMover) != userIndex)
                continue;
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
        mUsers[userIndex].OnDisableNotifier.Unsubscribe(mOnDisableNotifierCallback);
        mUsers.RemoveAt(userIndex);
        enabled = mUsers.Count > 0;
    }

    public Vector3 GetForce(RigidbodyMover rigidbodyMover)
    {
        var forceAtPosition = GetForceAtPosition(rigidbodyMover.Rigidbody.position);
        return forceAtPosition;
    }

    private bool IsForceTowardsTransformsNullOrEmpty()
    {
        // Covers an unassigned array as well as an empty one.
        return ForceTowardsTransforms == null || ForceTowardsTransforms.Length == 0f;
    }

    private Vector3 GetClosestForceTowardsTransformInXZ(Vector3 position)
    {
        if (IsForceTowardsTransformsNullOrEmpty()) return position;
        // Only transforms whose horizontal squared distance is below 9999 can be picked. If none
        // qualifies, the body's own position comes back and the push points outward.
        float closestSqrDistance = 9999;
        Vector3 closestForceDir = position;
        for (int i = 0; i < ForceTowardsTransforms.Length; ++ i)
        {
            Vector3 forceAt = ForceTowardsTransforms[i].position;
            // Flattening y makes the comparison horizontal only.
            forceAt.y = position.y;
            float sqrDistance = forceAt.SquareDistance(position);
            if (sqrDistance < closestSqrDistance)
            {
                closestSqrDistance = sqrDistance;
                closestForceDir = forceAt;
            }
        }

        return closestForceDir;
    }
    
    private Vector3 GetForceAtPosition(Vector3 position)
    {
        Vector3 forceTowards = GetClosestForceTowardsTransformInXZ(position);
        // The direction runs from the volume origin to the chosen point, with height removed. If
        // that point sits on the axis, normalized yields zero and no force is applied.
        var forceDir = forceTowards - transform.position;
        forceDir.y = 0f;
        Vector3 normForceDir = forceDir.normalized;
        
        Vector3 force;
        var pushFromPos = position - transform.position;
        pushFromPos.y = 0f;
        float pushFromDist = pushFromPos.magnitude;
        
        // Example: radius 4 and horizontal distance 1 give 3, normalised to 0.75 before the curve.
        // At or beyond the radius the force is zero.
        float volumeUsed = ForceCylinderRadius - pushFromDist;
        if (volumeUsed <= 0f)
        {
            force = Vector3.zero;
        }
        else
        {
            float normalisedForce = volumeUsed / ForceCylinderRadius;
            float forceScalar = mInterpolator.GetT(normalisedForce, 1f, Interpolator.TweenType);
            float finalForce = (ForceStrength * forceScalar);
            // Tiny results are snapped to exactly zero.
            if (Mathf.Abs(finalForce) < 0.001f)
                finalForce = 0f;
            force = normForceDir * finalForce;
            if (IsDrawPushOutCylinderEnabled == true)
            {
                DebugUtils.DrawLine(position, position + force, Color.blue);
            }
        }

        return force;
    }

    private void OnUserDisabled(OnDisableNotifier onDisableNotifier)
    {
        int userIndex = FindUserIndex(onDisableNotifier);
        if (userIndex < 0) return;
        RemoveUserAt(userIndex);
    }
}
