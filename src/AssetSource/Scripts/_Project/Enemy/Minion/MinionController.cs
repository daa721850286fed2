/*
 * Drives a ground minion through a state machine. It guards, or wanders around its spawn point or
 * along a patrol route; it turns toward a player who enters one trigger, chases with a
 * NavMeshAgent and idles after a successful hit; it walks back when the player leaves the other
 * trigger, and it counts down to despawn after death. Update runs the per-state logic and smooths
 * the animator's forward-velocity value, while FixedUpdate only turns the body during the
 * pre-attack. Every transition goes through SetState, which runs the old state's exit and then the
 * new state's entry. Guard, PreAttacking, AttackHit, Stunned and Dead switch the agent off, and
 * all but Guard switch it back on in ExitState.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class MinionController : EnemyController, ISpawnableFromBreakableObject, ICustomizableComponent
{
    public enum State
    {
        Guard,
        Wander,
        PreAttacking,
        Attacking,
        AttackHit,
        Returning,
        Stunned,
        Dead
    }

    /// <summary>
    /// Per-instance settings copied in by MinionParameters.Apply; DoReset pushes the radii onto the
    /// two triggers, and Guard picks the idle state after a reset or a completed return.
    /// </summary>
    [Serializable]
    public struct CustomParams
    {
        public bool Guard;
        public float PlayerEnterTriggerRadius;
        public float PlayerExitTriggerRadius;
    }

    public CustomParams Params;

    /// <summary>
    /// The enter and exit spheres are separate, so their radii can differ: only the enter trigger
    /// acquires the player and only the exit trigger releases it.
    /// </summary>
    public SphereCollider PlayerEnterTrigger;
    public SphereCollider PlayerExitTrigger;
    public Attack Attack;

    /// <summary>
    /// Bounds of the random wander distance around mOriginalPosition, passed to
    /// NavMeshUtils.WanderInsideCircle when there is no usable patrol route.
    /// </summary>
    public float MinWanderDistance = 6f;
    public float MaxWanderDistance = 12f;
    /// <summary>
    /// Seconds of idling between wander moves, drawn with Random.Range from x to y, so the default
    /// waits between 1 and 5 seconds.
    /// </summary>
    public Vector2 WanderWaitMinMax = new Vector2(1f, 5f);

    public float AttackingVelocity = 8f;
    public float WanderVelocity = 3f;
    public float ReturnVelocity = 5f;
    public float DefaultStoppingDistance = 1.5f;
    public float DefaultAcceleration = 10f;
    public float WanderAcceleration = 30f;
    public float DefaultAngularSpeed = 360f;
    public float WanderAngularSpeed = 500f;
    public float PreAttackRotationSpeed = 10f;
    /// <summary>
    /// Number of excited-animation end flags counted in AttackHit before the minion moves on; the
    /// check uses ==, and the count restarts at 0 on each entry.
    /// </summary>
    public int AttackSuccessAnimLoopCount = 3;
    public float DespawnTime = 2f;
    public float StunnedTime = 2f;
    public float AnimLerpSpeed = 4f;

    public PointsPath PatrolRoute;
    public bool LoopPatrolRoute;
    /// <summary>
    /// Applied only on entering Attacking; Returning puts DefaultStoppingDistance back.
    /// </summary>
    public float AttackingStoppingDistance;

    private NavMeshAgent mNavMeshAgent;
    private AnimationEventHandler mAnimationEventHandler;
    private RigidbodyMover mRigidbodyMover;
    private ObjectEventDispatcher mObjectEventDispatcher;

    private Transform mPlayer;

    /// <summary>
    /// mAnimSpeed eases toward mAnimSpeedTarget every frame and is what the animator receives, so
    /// states mostly set the target and let the smoothing do the rest.
    /// </summary>
    private float mAnimSpeed;
    private float mAnimSpeedTarget;

    private static readonly int mMinionForwardVelocityHash = Animator.StringToHash("MinionForwardVelocity");
    private static readonly int mMinionScaredHash = Animator.StringToHash("MinionScared");
    private static readonly int mMinionAttackHitIdleHash = Animator.StringToHash("MinionIsAttackHitIdle");
    private static readonly int mMinionStunnedHash = Animator.StringToHash("MinionIsStunned");
    private static readonly int mMinionDeathHash = Animator.StringToHash("MinionDeath");
    /// <summary>
    /// Target forward-velocity values for the animator in the attack, return and wander moves.
    /// </summary>
    private const float mAttackingAnimSpeed = 1f;
    private const float mReturningAnimSpeed = 0.5f;
    private const float mWanderingAnimSpeed = 0.3f;

    private State mState;
    private int mMinionExcitedAnimCount;
    private float mMinionNextWanderCountdown;
    /// <summary>
    /// Index into PatrolRoute.Points. SetNextPatrolPoint advances it before each wander move, and
    /// Returning heads back to whatever point it currently names.
    /// </summary>
    private int mCurrentPatrolIndex;
    /// <summary>
    /// True while a non-looping route is being walked backwards.
    /// </summary>
    private bool mPatrolRouteReturning;
    private float mDespawnTimer;
    private float mStunnedTimer;

    private const float mNavMeshSampleDistance = 10f;
    /// <summary>
    /// End-flag names polled through AnimationEventHandler to learn when the scared and excited
    /// animations have finished.
    /// </summary>
    private const string mMinionScaredAnimEnd = "ScaredAnimEnd";
    private const string mMinionExcitedAnimEnd = "ExcitedAnimEnd";

    protected override void Awake()
    {
        base.Awake();

        mNavMeshAgent = this.GetComponentWithAssert<NavMeshAgent>();
        mAnimationEventHandler = Animator.GetComponentWithAssert<AnimationEventHandler>();
        mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
        mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();

        // The agent stays off until DoReset's SetState picks a state; Wander turns it on, Guard
        // leaves it off.
        mNavMeshAgent.enabled = false;
    }

    protected override void Start()
    {
        base.Start();

        // Reset runs after all Awakes so the current position can be captured as the origin.
        DoReset();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // While paused, enable and disable callbacks are ignored, so pausing neither unsubscribes
        // nor drops the minion back to Guard.
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        mObjectEventDispatcher.Subscribe<AttackSuccessfulEvent>(OnAttackSuccessful);
        mObjectEventDispatcher.Subscribe<HealthDepletedEvent>(OnHealthDepleted);
    }

    protected void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        // Going to Guard runs the current state's exit, which re-arms the attack and clears
        // invulnerability when needed, and then switches the agent off.
        SetState(State.Guard);

        mObjectEventDispatcher.Unsubscribe<AttackSuccessfulEvent>(OnAttackSuccessful);
        mObjectEventDispatcher.Unsubscribe<HealthDepletedEvent>(OnHealthDepleted);
    }

    protected void Update()
    {
        StateUpdate();
    }

    protected void FixedUpdate()
    {
        StateFixedUpdate();
    }

    public override void DoReset()
    {
        base.DoReset();

        // Origin for random wandering and for returning when there is no patrol route.
        mOriginalPosition = transform.position;

        PlayerEnterTrigger.radius = Params.PlayerEnterTriggerRadius;
        PlayerExitTrigger.radius = Params.PlayerExitTriggerRadius;

        mAnimSpeed = 0f;
        mPlayer = null;

        SetState(Params.Guard ? State.Guard : State.Wander);
    }

    private void SetDestination(Vector3 destination)
    {
        mNavMeshAgent.SetDestination(destination);
    }

    private void StateUpdate()
    {
        switch (mState)
        {
            case State.Wander:

                // No movement demand means the last move has ended, or that the minion is waiting
                // for its next one.
                if (mNavMeshAgent.desiredVelocity.IsZero())
                {
                    // When the wait runs out, the minion picks the next destination and draws a
                    // fresh wait; that wait only counts down once this move has ended.
                    if (MoveMath.CountdownToZero(ref mMinionNextWanderCountdown))
                    {
                        mAnimSpeedTarget = mWanderingAnimSpeed;
                        mMinionNextWanderCountdown = UnityEngine.Random.Range(WanderWaitMinMax.x, WanderWaitMinMax.y);

                        // A route needs at least two points to be walked; otherwise the minion
                        // wanders at random around its origin.
                        if (PatrolRoute && PatrolRoute.Points.Count > 1)
                        {
                            SetNextPatrolPoint();
                            SetDestination(PatrolRoute.Points[mCurrentPatrolIndex].position);
                        }
                        else
                        {
                            NavMeshUtils.WanderInsideCircle(mNavMeshAgent, mOriginalPosition, MinWanderDistance,
                                MaxWanderDistance, mNavMeshSampleDistance);
                        }
                    }
                    else if (!mNavMeshAgent.pathPending)
                    {
                        // The pathPending check stops the idle target from being set on the frames
                        // where a new path is still being computed and the desired velocity is
                        // still zero.
                        mAnimSpeedTarget = 0f;
                    }
                }

                break;

            case State.PreAttacking:

                if (mAnimationEventHandler.IsEndFlagSet(mMinionScaredAnimEnd))
                    SetState(State.Attacking);

                break;

            case State.Attacking:

                // Persist destination to player
                SetDestination(mPlayer.position);

                break;

            case State.AttackHit:

                // Each end flag marks one full loop of the excited animation; with
                // AttackSuccessAnimLoopCount at 3, the third flag ends the state.
                if (mAnimationEventHandler.IsEndFlagSet(mMinionExcitedAnimEnd))
                {
                    mMinionExcitedAnimCount++;

                    if (mMinionExcitedAnimCount == AttackSuccessAnimLoopCount)
                        SetState(mPlayer ? State.Attacking : State.Returning);
                }

                break;

            case State.Returning:

                // The minion has arrived once no path is pending and the agent no longer wants to
                // move.
                if (!mNavMeshAgent.pathPending && mNavMeshAgent.desiredVelocity.IsZero())
                {
                    SetState(Params.Guard ? State.Guard : State.Wander);
                }

                break;

            case State.Stunned:

                // StunnedTime seconds after entry, the minion resumes the chase or returns, just
                // as it does after AttackHit.
                if (MoveMath.CountdownToZero(ref mStunnedTimer))
                {
                    SetState(mPlayer ? State.Attacking : State.Returning);
                }

                break;

            case State.Dead:

                if (MoveMath.CountdownToZero(ref mDespawnTimer))
                {
                    // Removal happens only after DespawnTime, so the death animation started in
                    // SetDead can play.
                    this.Destroy();
                }

                break;
        }

        // With AnimLerpSpeed 4 at 60 fps the factor is about 0.067, so each frame closes roughly
        // 7% of the gap to the target.
        mAnimSpeed = Mathf.Lerp(mAnimSpeed, mAnimSpeedTarget, AnimLerpSpeed * Time.deltaTime);

        // If it's not active then it can't play the animation
        if (gameObject.activeInHierarchy)
            Animator.SetFloat(mMinionForwardVelocityHash, mAnimSpeed);
    }

    private void StateFixedUpdate()
    {
        switch (mState)
        {
            case State.PreAttacking:
                // The agent is off in PreAttacking, so the body turns through RigidbodyMover;
                // LookTowardsPoint returns only this step's share of the turn, and inside
                // FixedUpdate Time.deltaTime is the fixed step.
                mRigidbodyMover.AddToRotation(LookTowardsPoint(transform.position, mPlayer.position,
                    Time.deltaTime * PreAttackRotationSpeed));
                break;
        }
    }

    private void SetState(State newState)
    {
        // Exit must run first. Several entries call SetDestination, and exiting PreAttacking,
        // AttackHit or Stunned is what turns the agent back on.
        ExitState();
        EnterState(newState);

        // mState is assigned last because ExitState switches on the old value.
        mState = newState;
    }

    private void ExitState()
    {
        switch (mState)
        {
            case State.PreAttacking:
                mNavMeshAgent.enabled = true;
                break;

            case State.AttackHit:
                mNavMeshAgent.enabled = true;

                // Re-arms the attack that AttackHit's entry stopped.
                Attack.StartAttack();
                Animator.SetBool(mMinionAttackHitIdleHash, false);
                break;

            case State.Stunned:
                mNavMeshAgent.enabled = true;

                Animator.SetBool(mMinionStunnedHash, false);
                Attack.StartAttack();
                // Ends the invulnerability granted on entering the stun.
                Attackable.IsInvulnerable = false;
                break;

            case State.Dead:
                mNavMeshAgent.enabled = true;
                break;
        }
    }

    private void EnterState(State newState)
    {
        switch (newState)
        {
            case State.Guard:
                // The guarding minion stands still; the pre-attack keeps the agent off, and
                // leaving PreAttacking turns it on.
                mNavMeshAgent.enabled = false;
                break;

            case State.Wander:
                // The target starts at idle; Update raises it to the wander speed when the first
                // move begins after the initial wait.
                mAnimSpeedTarget = 0f;

                mNavMeshAgent.enabled = true;
                mNavMeshAgent.speed = WanderVelocity;
                mNavMeshAgent.acceleration = WanderAcceleration;
                mNavMeshAgent.angularSpeed = WanderAngularSpeed;

                mMinionNextWanderCountdown = UnityEngine.Random.Range(WanderWaitMinMax.x, WanderWaitMinMax.y);
                break;

            case State.PreAttacking:
                // The agent is switched off so that FixedUpdate can turn the body toward the
                // player without the agent overriding it.
                mNavMeshAgent.enabled = false;

                // The animation speed is snapped rather than eased.
                mAnimSpeed = mAnimSpeedTarget = mAttackingAnimSpeed;
                Animator.Play(mMinionScaredHash);
                break;

            case State.Attacking:
                // Immediately set path towards player when in attack mode
                SetDestination(mPlayer.position);

                mAnimSpeedTarget = mAttackingAnimSpeed;
                mNavMeshAgent.speed = AttackingVelocity;
                mNavMeshAgent.acceleration = DefaultAcceleration;
                mNavMeshAgent.angularSpeed = DefaultAngularSpeed;
                mNavMeshAgent.stoppingDistance = AttackingStoppingDistance;
                break;

            case State.AttackHit:
                // The minion freezes, stops attacking and loops the excited idle until Update has
                // counted enough loops.
                mNavMeshAgent.enabled = false;

                Attack.StopAttack();

                mAnimSpeed = mAnimSpeedTarget = 0f;
                Animator.SetBool(mMinionAttackHitIdleHash, true);
                mMinionExcitedAnimCount = 0;
                break;

            case State.Returning:
                // Immediately set path towards patrol route or origin when walking back
                if (PatrolRoute && PatrolRoute.Points.Count > 1)
                    SetDestination(PatrolRoute.Points[mCurrentPatrolIndex].position);
                else
                    SetDestination(mOriginalPosition);

                mAnimSpeedTarget = mReturningAnimSpeed;
                mNavMeshAgent.speed = ReturnVelocity;
                mNavMeshAgent.acceleration = DefaultAcceleration;
                mNavMeshAgent.angularSpeed = DefaultAngularSpeed;
                mNavMeshAgent.stoppingDistance = DefaultStoppingDistance;
                break;

            case State.Stunned:
                // Entered from SpawnFromBreakableObject: the minion is frozen, harmless and
                // invulnerable for StunnedTime seconds.
                mNavMeshAgent.enabled = false;

                Attack.StopAttack();
                Attackable.IsInvulnerable = true;

                mAnimSpeed = mAnimSpeedTarget = 0f;
                mStunnedTimer = StunnedTime;
                Animator.SetBool(mMinionStunnedHash, true);
                break;

            case State.Dead:
                // SetDead starts the despawn countdown, switches the agent off and plays the death
                // animation.
                SetDead(true);
                break;
        }
    }

    /// <summary>
    /// Moves the index one step along the route. With 4 points and no looping, going forward from 3
    /// gives 4, which is clamped to 2 and flips to backwards; going backward from 0 gives -1, which
    /// becomes 1 and flips to forwards. With looping, 4 wraps to 0 and -1 wraps to 3.
    /// </summary>
    private void SetNextPatrolPoint()
    {
        if (PatrolRoute.Points.Count > 1)
        {
            mCurrentPatrolIndex += mPatrolRouteReturning ? -1 : 1;

            if (mCurrentPatrolIndex >= PatrolRoute.Points.Count)
            {
                mCurrentPatrolIndex = LoopPatrolRoute ? 0 : PatrolRoute.Points.Count - 2;

                if (!LoopPatrolRoute)
                    mPatrolRouteReturning = !mPatrolRouteReturning;
            }
            else if (mCurrentPatrolIndex < 0)
            {
                mCurrentPatrolIndex = LoopPatrolRoute ? PatrolRoute.Points.Count - 1 : 1;

                if (!LoopPatrolRoute)
                    mPatrolRouteReturning = !mPatrolRouteReturning;
            }
        }
    }

    protected override void SetDead(bool dead)
    {
        // The base runs first; the despawn timer, agent shutdown and death animation only apply
        // when the minion is dying.
        base.SetDead(dead);

        if (dead)
        {
            mDespawnTimer = DespawnTime;
            mNavMeshAgent.enabled = false;
            Animator.Play(mMinionDeathHash);
        }
    }

    public override void OnTriggerEnterEvent(Collider collider, EnemyControllerTriggerEventSender sender)
    {
        // Only player-tagged colliders count; the sender tells the enter and exit spheres apart.
        if (!collider.gameObject.CompareTag(Tags.TagPlayer))
            return;

        if (sender.gameObject == PlayerEnterTrigger.gameObject)
        {
            // The player is recorded in every state, so a minion that is stunned or celebrating
            // resumes the chase instead of returning when it finishes.
            mPlayer = collider.transform;

            // A pre-attack only starts from the calm states; states that are attacking, reacting
            // or dead ignore the entry.
            if (mState == State.Guard ||
                mState == State.Wander ||
                mState == State.Returning)
            {
                SetState(State.PreAttacking);
            }
        }
    }

    public override void OnTriggerExitEvent(Collider collider, EnemyControllerTriggerEventSender sender)
    {
        if (!collider.gameObject.CompareTag(Tags.TagPlayer))
            return;

        if (sender.gameObject == PlayerExitTrigger.gameObject)
        {
            // Clearing the player also makes AttackHit and Stunned choose Returning when they end.
            mPlayer = null;

            if (mState == State.PreAttacking || mState == State.Attacking)
            {
                SetState(State.Returning);
            }
        }
    }

    private void OnAttackSuccessful(AttackSuccessfulEvent ev)
    {
        // The guard keeps repeated hits from re-running the entry, which would stop the attack
        // again and restart the loop count.
        if (mState != State.AttackHit)
            SetState(State.AttackHit);
    }

    private void OnHealthDepleted(HealthDepletedEvent ev)
    {
        // Dying is entered once; a second depletion event is ignored.
        if (mState != State.Dead)
            SetState(State.Dead);
    }

    /// <summary>
    /// Returns the rotation, relative to the current facing, that turns interpolationValue of the
    /// way toward a flattened look at the target. At 1 this is Inverse(R) * T, so R * result equals
    /// T, which is why SpawnFromBreakableObject multiplies it into transform.rotation.
    /// </summary>
    public Quaternion LookTowardsPoint(Vector3 position, Vector3 targetPosition, float interpolationValue)
    {
        Vector3 targetWithoutY = targetPosition - position;
        targetWithoutY.y = 0f;

        // A target straight above, straight below or at the same spot leaves no horizontal
        // direction, so Vector3.back is used in place of a zero look vector.
        if (targetWithoutY.IsZero())
            targetWithoutY = Vector3.back;

        // Rotation that should be achieved
        Quaternion targetRotation = Quaternion.LookRotation(targetWithoutY, Vector3.up);

        // Convert the 'target' rotation to be relative to the local transform rotation
        Quaternion inverse = Quaternion.Inverse(transform.rotation);

        // Combine the target rotation with the inverse local rotation
        Quaternion combined = inverse * Quaternion.Slerp(transform.rotation, targetRotation, interpolationValue);
        return combined;
    }

    public void SpawnFromBreakableObject(Vector3 hitPoint)
    {
        // Activating the object runs OnEnable, which subscribes to the attack and health events
        // unless the game is paused.
        gameObject.SetActive(true);

        // Set original position, needed to wander in the right location
        mOriginalPosition = transform.position;

        // Make it look to where it collided
        transform.rotation *= LookTowardsPoint(mOriginalPosition, hitPoint, 1f);

        // Set it to stunned state
        SetState(State.Stunned);
    }

    public void OnBreakableEnable()
    {
    }

    public void OnBreakableDisable(bool isBroken)
    {
    }

    public void InitSpawnable()
    {
    }

    public Type GetCustomizableParametersType()
    {
        // MinionParameters is the type whose Apply copies the custom Params onto this component.
        return typeof(MinionParameters);
    }
}
