/*
 * Moves the snail along whatever surface it is on while this behaviour is the active state.
 * EnterState makes the rigidbody kinematic, enables the tracker and subscribes to its climb and
 * drop events, and ExitState unsubscribes them. Unless the snail is dead, each FixedUpdate does
 * one of three things: it counts down a pause, advances a surface change, or has the tracker probe
 * for walls and ground and then steps the snail along the hit point. A climb or drop event saves
 * the start pose and disables the tracker. ChangeSurface then blends toward the tracker's Wall or
 * Drop target, re-enables the tracker and starts a pause.
 */
using UnityEngine;

public class SnailSurfaceWalk : SnailBehaviour
{
    public float PauseAfterDrop;

    [Tooltip("This determines how fast the snail moves")]
    public float Speed = 1.5f;
    [Tooltip("This determines how fast the snail moves without shell")]
    public float NoShellSpeed = 3f;
    [Tooltip("This determines how quickly the snail adapts to the surface rotation")]
    public float RotationInterpolation = 25f;
    [Tooltip("This determines how quickly the snail animation adapts to the surface rotation")]
    public float RotationAnimInterpolation = 10f;
    [Tooltip("This determines how quickly the snail adapts to the surface when changing surface")]
    public float SurfaceChangeInterpolation = 2f;
    public float PauseAfterClimb = 0.2f;

    /// <summary>
    /// Picks which tracker config TargetSurface returns. StartDrop and StartClimb set it; it is not
    /// cleared when a change ends, and only EnterState resets it to None.
    /// </summary>
    private SnailSurfaceChangeType SurfaceChangeType;

    /// <summary>
    /// Progress from 0 to 1 of the current surface change. Any value of 1 or more means no change
    /// is running, so EnterState sets it to 1 to let walking start at once.
    /// </summary>
    private float mSurfaceChangeProgress;
    /// <summary>
    /// Pause chosen by the last StartDrop or StartClimb; SurfaceChangeEnd copies it into
    /// mCurrentPause.
    /// </summary>
    private float mPauseAfterSurfaceChange;
    /// <summary>
    /// Remaining pause in seconds; while it is positive, FixedUpdate does nothing else.
    /// </summary>
    private float mCurrentPause;
    /// <summary>
    /// Set by Pause. It stops forward displacement and rotation adaptation, but MoveOnSurface still
    /// snaps the snail to the surface hit point.
    /// </summary>
    private bool mMovementDisabled;
    /// <summary>
    /// Start pose saved by StartSurfaceChange. ChangeSurface always blends from this pose rather
    /// than from the current transform, so progress is absolute.
    /// </summary>
    private Vector3 mPrevSnailPosition;
    private Quaternion mPrevSnailRotation;


    private enum SnailSurfaceChangeType
    {
        None, Climb, Drop
    }
    private static readonly int sLookDir = Animator.StringToHash("LookDir");
    private static readonly int sDropHash = Animator.StringToHash("Descend");
    private static readonly int sClimbHash = Animator.StringToHash("Climb");

    public override bool AttendsInstructions { get { return true; } }

    /// <summary>
    /// Null when no change is running. ChangeSurface only runs after StartSurfaceChange, which
    /// comes after the type has been set, so it reads a config here.
    /// </summary>
    private SnailTracker.SurfaceConfig TargetSurface
    {
        get
        {
            if (SurfaceChangeType == SnailSurfaceChangeType.Climb) return Snail.Tracker.Wall;
            if (SurfaceChangeType == SnailSurfaceChangeType.Drop) return Snail.Tracker.Drop;
            return null;
        }
    }

    public override void EnterState()
    {
        base.EnterState();

        mMovementDisabled = false;

        // Kinematic with gravity off, so only RigidbodyMover positions the snail while it walks.
        Snail.RigidBody.useGravity = false;
        Snail.RigidBody.isKinematic = true;
        Snail.RigidBody.velocity = Vector3.zero;
        Snail.RigidBody.angularVelocity = Vector3.zero;
        // The body collider stays off for the whole state.
        Snail.SetBodyColliderEnabled(false);
        Snail.Tracker.enabled = true;
        Snail.Tracker.OnDrop += StartDrop;
        Snail.Tracker.OnClimb += StartClimb;

        mSurfaceChangeProgress = 1f;
        SurfaceChangeType = SnailSurfaceChangeType.None;
    }

    public override void ExitState()
    {
        Snail.Tracker.OnDrop -= StartDrop;
        Snail.Tracker.OnClimb -= StartClimb;
    }

    private void FixedUpdate()
    {
        if (Snail.IsDead) return;
        //limit pause time
        if (mCurrentPause > 0f)
        {
            // When the countdown reports that it has finished, the tracker is re-enabled and this
            // frame carries on to the checks below; until then the frame ends here.
            if (MoveMath.CountdownToZero(ref mCurrentPause)) Snail.Tracker.enabled = true;
            else return; 
        }
        //surface change
        if (mSurfaceChangeProgress < 1f)
        {
            // Tracker probes are skipped for every step of a change.
            ChangeSurface();
            return;
        }
        // CheckClimb reads IsStuckToSurface, which CheckSurface sets, so the climb test uses the
        // surface found in the previous step.
        Snail.Tracker.CheckClimb();
        Snail.Tracker.CheckSurface(Snail.CurrentDirection);
        if (Snail.Tracker.IsStuckToSurface && mSurfaceChangeProgress >= 1f)
        {
            //walk
            MoveOnSurface(Snail.Tracker.SurfaceHit);
        }
        Snail.Animator.SetFloat(sLookDir, Snail.CurrentDirection.AsScalar());
    }

    private void MoveOnSurface(RaycastHit hit)
    {
        // Forward step per fixed step; for example, 1.5 * 0.02 gives 0.03 units.
        Vector3 disp = mMovementDisabled ? Vector3.zero : transform.forward.Multiply(Speed*Time.deltaTime);

        // The position is rebuilt from the surface hit point each step, so the snail stays glued
        // to the surface even on curves.
        Vector3 newPos = hit.point + disp;

        Vector3 posDrift = newPos-transform.position;
        // Zeroing z keeps the snail in the level's XY plane.
        posDrift.z = 0;

        Snail.RigidbodyMover.AddToPosition(posDrift);

        if (!mMovementDisabled) AdaptRotationToSurface();
    }

    public void AdaptRotationToSurface()
    {
        // Blend factor is RotationInterpolation * deltaTime, for example 25 * 0.02 = 0.5 per step;
        // Slerp clamps the factor at 1, so a longer step snaps to the surface rotation.
        var finalRot = Quaternion.Slerp(transform.rotation, Snail.Tracker.SurfaceRotation, RotationInterpolation*Time.deltaTime);

        // Passes the relative rotation from the current orientation to finalRot rather than an
        // absolute rotation.
        Snail.RigidbodyMover.AddToRotation(Quaternion.Inverse(transform.rotation)*finalRot);

    }

    private void StartDrop()
    {
        Snail.Animator.SetTrigger(sDropHash);
        mPauseAfterSurfaceChange = PauseAfterDrop;
        SurfaceChangeType = SnailSurfaceChangeType.Drop;
        StartSurfaceChange();
    }

    private void StartClimb()
    {
        Snail.Animator.SetTrigger(sClimbHash);
        mPauseAfterSurfaceChange = PauseAfterClimb;
        SurfaceChangeType = SnailSurfaceChangeType.Climb;
        StartSurfaceChange();
    }

    private void StartSurfaceChange()
    {
        // Resetting progress to 0 makes the next FixedUpdate run ChangeSurface instead of walking.
        mSurfaceChangeProgress = 0f;
        mPrevSnailPosition = transform.position;
        mPrevSnailRotation = transform.rotation;
        Snail.RigidBody.angularVelocity = Vector3.zero;
        Snail.RigidBody.velocity = Vector3.zero;
        // Disabling the tracker means re-enabling it later runs its OnEnable, which clears
        // DropDetected, WallDetected and CurrentSurface unless the game is paused.
        Snail.Tracker.enabled = false;
    }

    public void ChangeSurface()
    {
        // For example, 2 * 0.02 adds 0.04 per step, so a change takes 25 steps, about 0.5 s.
        // Progress may pass 1, but Slerp and Lerp clamp their factor.
        mSurfaceChangeProgress += SurfaceChangeInterpolation * Time.deltaTime;

        // The target is read again each step from the surface transform, so a moving surface is
        // followed.
        var finalRot = Quaternion.Slerp(mPrevSnailRotation, TargetSurface.Rotation, mSurfaceChangeProgress);
        var finalPos = Vector3.Lerp(mPrevSnailPosition, TargetSurface.Position, mSurfaceChangeProgress);

        Snail.RigidbodyMover.AddToRotation(Quaternion.Inverse(transform.rotation)*finalRot);
        Snail.RigidbodyMover.AddToPosition(finalPos-transform.position);

        if (mSurfaceChangeProgress >= 1f) SurfaceChangeEnd();
    }

    private void SurfaceChangeEnd()
    {
        Snail.Tracker.enabled = true;
        // The pause begins once the change finishes; FixedUpdate counts it down before walking
        // resumes.
        mCurrentPause = mPauseAfterSurfaceChange;
    }

    public override void Pause()
    {
        // Only the flag is set; the snail keeps being snapped to its surface.
        mMovementDisabled = true;
    }

    public override void Resume()
    {
        base.Resume();
        mMovementDisabled = false;
    }
}
