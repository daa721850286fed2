/*
 * Each physics step, builds a target rotation from the path follower's direction, optionally
 * smoothing it toward the follower's anticipated displacement. The change from the current
 * rotation to that target is handed to the RigidbodyMover. Subclasses reuse the follower and mover
 * references and can extend FixedUpdate after the base step.
 */
using UnityEngine;

/// <summary>
/// This class changes a follower agent's look at rotation based on its
/// current motion.
/// </summary>
[RequireComponent(typeof(PathFollowerAgent))]
public class PathFollowerAgentLookAt : MonoBehaviour {
    public bool SetInitRotation = true;

    public Vector3 InitRotation;
    public Vector3 RotationOffset;
    public float LookAtSmoothness = 0.0f;
    public float LookAtAnticipation = 0.0f;
    public Axis UpVector = Axis.Up;
    public LookAtType Type;

    public enum LookAtType {
        AlwaysForwards,
        ForwardsAndBackwards,
        AlwaysBackwards,
        BackwardsAndForwards
    }

    public enum Axis {
        Up = 1,
        Right = 2,
        Forward = 3,

        WorldUp = 10,
        WorldRight = 11,
        WorldForward = 12
    }

    private PathFollowerAgent mAgent;

	protected PathFollower mPathFollower; // Protected because children need it but this superclass just assigns the value.
    protected RigidbodyMover mRigidbodyMover;

    protected virtual void Awake() {
        mAgent = this.GetComponentWithAssert<PathFollowerAgent>();
        mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
    }

    /// <summary>
    /// The follower is read in Start. Unity calls Start before the first FixedUpdate, which is
    /// where the follower is first used.
    /// </summary>
    void Start() {
        mPathFollower = mAgent.PathFollower;
    }

    private void OnEnable() {
        // ignore this if paused
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        // This runs on every enable that is not during a pause, not only the first one.
        if (SetInitRotation)
        {
            mRigidbodyMover.transform.rotation = Quaternion.Euler(InitRotation);
        }
    }

	/// <summary>
	/// Returns +1 to face along the direction of travel or -1 to face against it. The mixed types
	/// follow the follower's current direction. An unlisted value yields 0, which zeroes the look
	/// direction.
	/// </summary>
	private float GetLookAtScalar() {
        switch(Type) {
            case LookAtType.AlwaysForwards:
                return 1.0f;

            case LookAtType.AlwaysBackwards:
                return -1.0f;

            case LookAtType.ForwardsAndBackwards:
                return mPathFollower.Direction.GetScalar();

            case LookAtType.BackwardsAndForwards:
                return -mPathFollower.Direction.GetScalar();
        }
        return 0.0f;
    }

    protected virtual void FixedUpdate() {
        if (!mAgent.enabled || !mPathFollower.IsRunning) {
            return;
        }
       
        float lookscalar = GetLookAtScalar();

        Quaternion look = mRigidbodyMover.transform.rotation;

        // Smoothing turns a fraction of the way toward the target each step: smoothness 5 with a
        // 0.02 s step gives t = 0.1. A zero direction is skipped, so the current rotation is kept.
        if (LookAtSmoothness > 0.0f) {
            Vector3 direction = mPathFollower.GetDisplacement(LookAtAnticipation).normalized * lookscalar;

            if(direction.IsNotZero()) {
                Quaternion lookat = Quaternion.LookRotation(direction, GetUpVector());

                float t = Mathf.Clamp(LookAtSmoothness * Time.deltaTime, 0f, 1f);

                look = Quaternion.Slerp(mRigidbodyMover.transform.rotation, lookat, t);
            }
        } else {
            // Without smoothing, the rotation snaps to the path's direction at the current
            // progress.
            Vector3 direction = mPathFollower.Path.GetDirection(mPathFollower.CurrentProgress, lookscalar);
            look = Quaternion.LookRotation(direction, GetUpVector());
        }

        if (RotationOffset.IsNotZero()) {
            look *= Quaternion.Euler(RotationOffset);
        }

        // Passes the difference between the current and target rotations, not the target itself,
        // so the mover adds only the remaining turn.
        mRigidbodyMover.AddToRotation(Quaternion.Inverse(mRigidbodyMover.transform.rotation) * look);
    }

    /// <summary>
    /// Local axes come from the mover's own transform and tilt with it, while world axes stay
    /// fixed. Unrecognised values fall back to local up.
    /// </summary>
    private Vector3 GetUpVector() {
        switch(UpVector) {
            case Axis.WorldUp:
                return Vector3.up;

            case Axis.WorldRight:
                return Vector3.right;

            case Axis.WorldForward:
                return Vector3.forward;

            case Axis.Up:
                return mRigidbodyMover.transform.up;

            case Axis.Right:
                return mRigidbodyMover.transform.right;

            case Axis.Forward:
                return mRigidbodyMover.transform.forward;
        }
        return mRigidbodyMover.transform.up;
    }
}
