/*
 * Keeps an enemy near a home point and facing the screen, while other code switches the restore
 * behaviour on and off. When not paused, OnEnable builds a detection box around the enable
 * position, turns the body toward the screen, applies the initial offset and records the result as
 * home. PlayerDetected tests the tracked player's position against that box. FixedUpdate pushes
 * the body home while RestorePosition is set and eases its rotation back while RestoreRotation is
 * set. Death makes the body kinematic and turns homing off.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ExpanderAimerController : EnemyController, ICustomizableComponent
{
    private static readonly int sRotationLayerIndex = 5;
    private static readonly float sBoundsDepth = 5f;
    /// <summary>
    /// Compared with a squared distance, so the position restore stops within 1 unit of home.
    /// </summary>
    private static readonly float sCenterSqrDistanceStop = 1f;
    private static readonly Quaternion sTowardsScreenRotation = Quaternion.LookRotation(-Vector3.forward);

    [System.Serializable]
    public struct CustomParams
    {
        [FormerlySerializedAs("JumpAreaW")]
        public float MovementAreaW;
        [FormerlySerializedAs("JumpAreaH")]
        public float MovementAreaH;
        public Vector2 InitialPositionOffset;
    }

    public PlayerTargetTracker PlayerTracker;
    public ExpanderAimerController.CustomParams Params;
    public float RestorePositionSpeed = 3f;
    public float RestoreRotationSpeed = 1f;

    private Bounds mDetectionBounds;
    private RigidbodyMover mRigidbodyMover;
    private TargetHoming mHoming;
    private Vector3 mOriginalWorldPosition;

    public bool PlayerDetected => mDetectionBounds.Contains(PlayerTracker.GetAsTransform().position);
    public bool RestorePosition { get; set; }
    public bool RestoreRotation { get; set; }

    protected override void Awake()
    {
        base.Awake();

        mHoming = this.GetComponentWithAssert<TargetHoming>();
        mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Skipped while paused, so an enable during a pause neither rebuilds the box nor adds the
        // offset again.
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        RestorePosition = false;
        // The box is centred on the position before InitialPositionOffset is added, so the home
        // point can lie off its centre.
        mDetectionBounds = new Bounds(transform.position, new Vector3(Params.MovementAreaW, Params.MovementAreaH, ExpanderAimerController.sBoundsDepth));
        transform.rotation = ExpanderAimerController.sTowardsScreenRotation;
        transform.position += new Vector3(Params.InitialPositionOffset.x, Params.InitialPositionOffset.y, 0f);
        mOriginalWorldPosition = this.transform.position;
    }

    public System.Type GetCustomizableParametersType()
    {
        return typeof(ExpanderAimerParameters);
    }

    private void FixedUpdate()
    {
        // Each step adds RestorePositionSpeed along the unit direction home through
        // RigidbodyMover, e.g. 3 units of velocity per step, until the body is within 1 unit.
        if (RestorePosition && mOriginalWorldPosition.SquareDistance(transform.position) > ExpanderAimerController.sCenterSqrDistanceStop)
        {
            var direction = (mOriginalWorldPosition - transform.position).normalized;
            mRigidbodyMover.AddToVelocity(direction * RestorePositionSpeed);
        }

        if (RestoreRotation)
        {
            // Each step covers a fraction deltaTime × RestoreRotationSpeed of the remaining angle,
            // e.g. 0.02 at speed 1, so the rotation approaches screen facing gradually.
            var slerp = Quaternion.Lerp(transform.rotation, ExpanderAimerController.sTowardsScreenRotation, Time.deltaTime * RestoreRotationSpeed);
            RigidBody.MoveRotation(slerp);
        }
    }

    protected override void SetDead(bool dead)
    {
        base.SetDead(dead);

        // The rotation layer weight is zeroed on both death and revival, and homing is switched
        // off on death but not switched back on here.
        Animator.SetLayerWeight(ExpanderAimerController.sRotationLayerIndex, 0f);
        RigidBody.isKinematic = dead;
        if (dead)
        {
            mHoming.enabled = false;
        }
    }
}
