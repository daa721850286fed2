/*
 * Drives a ground-walking enemy that runs along the surface beneath it and adds velocity through
 * RigidbodyMover each physics step. Ground contact is tracked from collision contacts, a
 * ground-exit trigger event and downward raycasts; a forward raycast sets the wall flag. Per-type
 * behaviour comes from a pooled MiniminionTypeBehaviour copy taken in OnEnable and returned in
 * OnDisable. The controller asks that copy whether to move, at what speed and whether to run
 * checks, and tells it about landings and ceiling hits. Other code changes the movement state
 * through Move, Stop, StartCharge, Jump and PrepareToTurn, and reads ShouldTurnAround to decide
 * when to turn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

[RequireComponent(typeof(RigidbodyMover))]
public class MiniminionDirectionalController : DirectionalEnemyController, ICustomizableComponent
{
    #region Editor params
    [Serializable]
    public struct CustomParams
    {
        public Level2DDirection Direction;

        [FormerlySerializedAs("TypeParams")]
        public MiniminionTypeBehaviour TypeBehaviour;
    }

    public Transform ForwardRaycastTransform;
    public Transform EdgeDetectionRaycastTransform;
    public LayerMask WallLayerMask;

    public float EdgeCheckMaxDistance = 5.0f;
    public float WallAnticipation = 0.5f; //distance ahead a contact point should be at when hitting a wall
    /// <summary>
    /// Wall ray length used while charging; StartCharge copies it into mWallAnticipation in place
    /// of WallAnticipation.
    /// </summary>
    public float ChargeWallAnticipation = 0.5f;

    public CustomParams Params = new CustomParams { Direction = Level2DDirection.Left };

    public DirectionalAttackActivator ChargeDirectionalAttack;

    public GameObject[] Tooth;

    public Collider GroundExitTrigger;
    /// <summary>
    /// Multiplier on running velocity while airborne, read through the behaviour's
    /// GetFallingSpeedScalar; the jumper type returns 1 instead while its jump is in progress.
    /// </summary>
    public float FallingMovementScalar = 0.5f;
    /// <summary>
    /// Per-second factor for easing mCurrentSpeed in FixedUpdate; 0 leaves the speed at its reset
    /// value of 0, so the minion never starts running.
    /// </summary>
    public float SpeedUpStrength;
    #endregion

    #region Private variables

    private TargetInSightTracker mTargetInSightTracker;

    private DynamicMaterial mDynamicMaterial;

    private static readonly int sAnimatorIsChargingHash = Animator.StringToHash("Charging");
    private static readonly int sAnimatorGroundedHash = Animator.StringToHash("Grounded");
    private static readonly int sAnimatorSpeedHash = Animator.StringToHash("Speed");
    private static readonly int sAnimatorIsDeadHash = Animator.StringToHash("IsDead");
    private static readonly int sAnimatorJumpingHash = Animator.StringToHash("Jumping");
    private static readonly int sAnimatorJumpHash = Animator.StringToHash("Jump");
    private static readonly string sAnimTurnJumpFlag = "Jump";

    /// <summary>
    /// Direction that velocity is applied along; starts as world forward on enable and is replaced
    /// by the ground tangent in UpdateRunningDirection.
    /// </summary>
    private Vector3 mRunningDir;

    private RigidbodyMover mRigidbodyMover;

    /// <summary>
    /// Non-ceiling colliders met in OnCollisionEnter, removed when they leave GroundExitTrigger;
    /// being a set, repeated contacts with one collider count once.
    /// </summary>
    private HashSet<Collider> mGroundCandidateColliders = new HashSet<Collider>();

    /// <summary>
    /// A contact normal whose dot with up exceeds 0.35 is floor, about 69 degrees of slope at most;
    /// below -0.35 is ceiling; anything between is a side contact that is tracked but does not
    /// ground.
    /// </summary>
    private static readonly float sGroundDotThreshold = 0.35f;
    private static readonly float sCeilingDotThreshold = -0.35f;
    /// <summary>
    /// Ground rays start half this distance above the pivot and reach this far down, covering 0.5
    /// above to 0.5 below the pivot.
    /// </summary>
    private static readonly float sGroundCheckDistance = 1.0f;

    /// <summary>
    /// Current wall ray length: WallAnticipation when moving, ChargeWallAnticipation when charging,
    /// 0 when stopped so the wall ray has no length.
    /// </summary>
    private float mWallAnticipation;

    private FloorDetection mFloorDetection;

    private MiniminionTypeBehaviour mBehaviour;

    private AnimationEventHandler mAnimEventHandler;

    private float mCurrentSpeed;

    /// <summary>
    /// Only true while not Stopped, so calling Stop suppresses turning even if an edge, hazard or
    /// wall is still detected.
    /// </summary>
    public bool ShouldTurnAround => Moving && (mFloorDetection.EdgeDetected || mFloorDetection.HazardDetected || WallDetected);

    public bool WallDetected { get; private set; }

    private bool mGrounded;
    /// <summary>
    /// Reports false throughout the Jumping state even if mGrounded is still set, so a floor
    /// collision during a jump calls Ground again and notifies the behaviour.
    /// </summary>
    public bool Grounded      => mGrounded && !Jumping;

    public bool Moving        => State != MovementStateEnum.Stopped;
    public bool Jumping       => State == MovementStateEnum.Jumping;


    public MovementStateEnum State { get; private set; }

    public bool CanSeePlayerForCharge => mBehaviour.CanSeePlayerForCharge();
    
    public bool CanGetStunned => mBehaviour.CanGetStunned();

    public float ChargePreTime => mBehaviour.GetChargePreTime();

    #endregion

    #region Monobehaviour

    /// <summary>
    /// The trigger-exit subscription is made here and removed in OnDestroy, not in OnEnable and
    /// OnDisable, so it stays active while the object is disabled.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        mTargetInSightTracker = this.GetComponentWithAssert<TargetInSightTracker>();
        mDynamicMaterial      = this.GetComponentWithAssert<DynamicMaterial>();
        mFloorDetection       = this.GetComponentWithAssert<FloorDetection>();
        mRigidbodyMover       = this.GetComponentWithAssert<RigidbodyMover>();

        mAnimEventHandler = Animator.GetComponentWithAssert<AnimationEventHandler>();

        ObjEventDispatcher.Subscribe<ColliderTriggerExitEvent>(OnColliderTriggerExitEvent);
    }

    protected override void OnDestroy()
    {
        ObjEventDispatcher.Unsubscribe<ColliderTriggerExitEvent>(OnColliderTriggerExitEvent);

        base.OnDestroy();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // While paused, all resetting is skipped and the current behaviour instance is kept;
        // OnDisable makes the same check, so it does not release the instance either.
        if(Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        WallDetected = false;

        mGrounded = false;
        mGroundCandidateColliders.Clear();

        State       = MovementStateEnum.Stopped;
        mRunningDir = Vector3.forward;

        mCurrentSpeed = 0.0f;

        mWallAnticipation = WallAnticipation;

        mDynamicMaterial.SetMaterial(Params.TypeBehaviour.Material);
        Params.TypeBehaviour.TypeSwitch.SetValue(gameObject);
        // GetInstance hands back a pooled copy of the asset, so per-minion runtime state such as
        // jump progress is not stored on the shared asset.
        mBehaviour = Params.TypeBehaviour.GetInstance();
        // Must follow GetInstance, because it gives the instance its controller reference;
        // CanMove, GetSpeed and the other hooks used in FixedUpdate read that reference.
        mBehaviour.OnTypeEnable(this);
        mFloorDetection.ChecksForEdge = mBehaviour.ChecksForEdge;

        // Faces world +X when Params.Direction is Right and -X otherwise, matching
        // GetInitialDirectionX.
        transform.rotation = Quaternion.LookRotation(Vector3.right * GetInitialDirectionX(), Vector3.up);

        Animator.SetBool(sAnimatorIsChargingHash, false);
    }

    /// <summary>
    /// Releases the behaviour instance after its disable hook, so the jumper unsubscribes from
    /// player events before returning to its pool; CancelInvoke stops anything scheduled with
    /// Invoke on this component.
    /// </summary>
    protected void OnDisable()
    {
        if(Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        mBehaviour.OnTypeDisable();
        mBehaviour.DestroyInstance();

        CancelInvoke();
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Only the first contact's normal is classified. A flat floor gives 1 and grounds; a
        // vertical wall gives 0 and is only tracked; a ceiling gives -1, notifies the behaviour
        // and is not tracked.
        float dot = Vector3.Dot(collision.contacts[0].normal, Vector3.up);
        if(dot < sCeilingDotThreshold)
        {
            //Hit the ceiling
            mBehaviour.OnCeilingHit();
            return;
        }

        mGroundCandidateColliders.Add(collision.collider);

        if(!Grounded && dot > sGroundDotThreshold)
        {
            Ground();
        }
    }

    void OnColliderTriggerExitEvent(ColliderTriggerExitEvent eventParams)
    {
        // Trigger-exit events from any sender other than the ground-exit trigger are ignored.
        if(eventParams.Sender != GroundExitTrigger.gameObject)
            return;

        // Grounding is re-evaluated only when the departing collider was tracked and the minion
        // counted as grounded.
        if(mGroundCandidateColliders.Remove(eventParams.Collider) && Grounded)
        {
            CheckIfGrounded();
        }
    }

    /// <summary>
    /// With no candidates left, a world raycast decides the result and can clear mGrounded.
    /// Otherwise CheckGround runs, which can only set grounded and does nothing while already
    /// grounded.
    /// </summary>
    private void CheckIfGrounded()
    {
        if(mGroundCandidateColliders.Count == 0.0f)
        {
            mGrounded = RaycastGround();
            return;
        }

        CheckGround();
    }

    private bool RaycastGround()
    {
        // The cast starts 0.5 above the pivot, runs 1.0 down against WallLayerMask, and ignores
        // triggers.
        Ray ray = new Ray(transform.position + Vector3.up * sGroundCheckDistance/2, Vector3.down);
        return Physics.Raycast(ray, sGroundCheckDistance, WallLayerMask, QueryTriggerInteraction.Ignore);
    }

    /// <summary>
    /// While airborne or without candidate colliders, only grounding is rechecked and WallDetected
    /// keeps its last value; wall and direction updates run only when grounded on a tracked
    /// collider.
    /// </summary>
    public void PerformChecks()
    {
        if(!Grounded || mGroundCandidateColliders.Count == 0)
        {
            CheckIfGrounded();
            return;
        }

        CheckWall();
        UpdateRunningDirection();
    }

    void CheckGround()
    {
        if(!Grounded)
        {
            // Landing is accepted only while not moving upward, so rising through a surface does
            // not ground the minion.
            if(RigidBody.velocity.y <= 0.0f)
            {
                Ray ray = new Ray(transform.position + Vector3.up * sGroundCheckDistance/2, Vector3.down);
                RaycastHit hit;
                foreach(var collider in mGroundCandidateColliders)
                {
                    // Casts only against the tracked candidates, and requires the hit normal to
                    // pass the same floor threshold as collisions.
                    if(collider.Raycast(ray, out hit, sGroundCheckDistance) &&
                       Vector3.Dot(hit.normal, Vector3.up) > sGroundDotThreshold)
                    {
                        Ground();
                        return;
                    }
                }
            }
        }
    }

    private void Ground()
    {
        mGrounded = true;
        mBehaviour.OnGrounded();
    }

    void CheckWall()
    {
        Ray ray = new Ray(ForwardRaycastTransform.transform.position, mRunningDir);

        // Cleared on every call, so the flag reflects only this step's ray.
        WallDetected = false;
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit, mWallAnticipation, WallLayerMask, QueryTriggerInteraction.Ignore))
        {
            WallDetected = true;
        }
    }

    void UpdateRunningDirection()
    {
        if(!Grounded)
        {
            return;
        }

        RaycastHit hit;
        Ray ray = new Ray(transform.position + Vector3.up * sGroundCheckDistance/2, -Vector3.up);

        bool foundGround = Physics.Raycast(ray, out hit, sGroundCheckDistance, WallLayerMask.value, QueryTriggerInteraction.Ignore);
        if(foundGround)
        {
            // The tangent runs along the surface in the facing direction. Facing +X,
            // transform.right is -Z; crossed with a flat normal (0,1,0) this gives (1,0,0), and on
            // a slope it tilts to follow the surface.
            mRunningDir = Vector3.Cross(transform.right, hit.normal);
        }
    }

    /// <summary>
    /// Restores the normal wall ray and floor detection, and ends any charge attack left running
    /// from PrepareToCharge.
    /// </summary>
    public void Move()
    {
        State                  = MovementStateEnum.Moving;
        mWallAnticipation      = WallAnticipation;
        mFloorDetection.enabled = true;
        ChargeDirectionalAttack.StopAttack();
    }

    /// <summary>
    /// Zero wall anticipation and disabled floor detection mean a stopped minion raises no turn
    /// triggers; the charging animation flag is cleared here but not in Move.
    /// </summary>
    public void Stop()
    {
        State                  = MovementStateEnum.Stopped;
        mWallAnticipation      = 0.0f;
        mFloorDetection.enabled = false;
        ChargeDirectionalAttack.StopAttack();
        Animator.SetBool(sAnimatorIsChargingHash, false);
    }

    public void PrepareToCharge()
    {
        // Starts the attack ahead of StartCharge, which does not start it itself; Move and Stop
        // both stop it.
        ChargeDirectionalAttack.StartAttack();
    }

    /// <summary>
    /// Floor detection is switched off, so edges and hazards do not make ShouldTurnAround true
    /// during a charge; only walls within ChargeWallAnticipation do.
    /// </summary>
    public void StartCharge()
    {
        State                  = MovementStateEnum.Charging;
        mWallAnticipation      = ChargeWallAnticipation;
        mFloorDetection.enabled = false;
        Animator.SetBool(sAnimatorIsChargingHash, true);
    }

    void FixedUpdate()
    {
        if(IsDead)
        {
            return;
        }

        // Eases toward the target speed. Inside FixedUpdate, Time.deltaTime is the fixed step:
        // with 0.02 and SpeedUpStrength 5, t is 0.1, so a target of 4 from 0 gives 0.4, then 0.76.
        mCurrentSpeed = Mathf.Lerp(mCurrentSpeed, GetSpeed(), Time.deltaTime * SpeedUpStrength);
        if(mBehaviour.CanMove())
        {
            if(Grounded)
            {
                mRigidbodyMover.AddToVelocity(mRunningDir * mCurrentSpeed);
            }
            else
            {
                mRigidbodyMover.AddToVelocity(mRunningDir * mCurrentSpeed * mBehaviour.GetFallingSpeedScalar());
            }
        }
        else
        {
            // When the behaviour blocks movement, no velocity is added, but the mover is still
            // told that it needs a position update.
            mRigidbodyMover.SetRequiresPositionUpdate();
        }

        // The behaviour updates before the checks, so the jumper's progress for this step decides
        // whether CanPerformChecks allows them.
        mBehaviour.OnTypeFixedUpdate();
        if(mBehaviour.CanPerformChecks())
        {
            PerformChecks();
        }

        // The animator receives the eased speed rather than the target speed.
        Animator.SetFloat(sAnimatorSpeedHash, mCurrentSpeed);
        Animator.SetBool(sAnimatorGroundedHash, Grounded);
    }

    /// <summary>
    /// Clears velocity before the jumper's upward force is applied; setting Jumping makes Grounded
    /// false at once, so that force starts on the next physics step.
    /// </summary>
    public void Jump()
    {
        RigidBody.velocity = Vector3.zero;
        State              = MovementStateEnum.Jumping;
        Animator.SetBool(sAnimatorJumpingHash, true);
        Animator.SetBool(sAnimatorGroundedHash, false);
        Animator.Play(sAnimatorJumpHash);
    }

    public void EndJump()
    {
        Animator.SetBool(sAnimatorJumpingHash, false);
        // Returns to Moving only if the state is still Jumping, so a Stop or charge issued
        // mid-jump is not overridden.
        if(State == MovementStateEnum.Jumping)
        {
            Move();
        }
    }

    /// <summary>
    /// The jumper type uses this to add its upward jump force through the same mover.
    /// </summary>
    public void AddToMovement(Vector3 movement)
    {
        mRigidbodyMover.AddToVelocity(movement);
    }

    public bool IsTargetInSight()
    {
        return mTargetInSightTracker.IsInSight();
    }

    private float GetSpeed()
    {
        // A stopped minion targets 0, so FixedUpdate eases its speed down instead of cutting it,
        // unlike PrepareToTurn.
        if(State == MovementStateEnum.Stopped)
        {
            return 0;
        }

        return mBehaviour.GetSpeed();
    }

    public Type GetCustomizableParametersType()
    {
        return typeof(MiniminionDirectionalParameters);
    }

    public float GetInitialDirectionX()
    {
        // Any direction other than Right yields -1.
        return Params.Direction == Level2DDirection.Right ? 1.0f : -1.0f;
    }

    protected override void SetDead(bool dead)
    {
        base.SetDead(dead);

        // The IsDead parameter is set only while the Animator is active and enabled.
        if(Animator.isActiveAndEnabled)
        {
            Animator.SetBool(sAnimatorIsDeadHash, dead);
        }
    }

    /// <summary>
    /// The base type's enable hook turns these off, and the charger type turns them back on.
    /// </summary>
    public void SetToothEnabled(bool enabled)
    {
        for(int i = 0; i < Tooth.Length; i++)
        {
            Tooth[i].SetActive(enabled);
        }
    }

    /// <summary>
    /// Zeroes the speed at once instead of easing it, and clears the "Jump" permanent flag on the
    /// animation event handler before stopping.
    /// </summary>
    public void PrepareToTurn()
    {
        mCurrentSpeed = 0.0f;
        mAnimEventHandler.ClearPermaFlag(sAnimTurnJumpFlag);
        Stop();
    }

    #endregion

    #region Nested types

    /// <summary>
    /// Moving is true for every state except Stopped, so Charging and Jumping also count as moving.
    /// </summary>
    public enum MovementStateEnum
    {
        Stopped,
        Moving,
        Charging,
        Jumping
    };

    #endregion
}
