/*
 * A thrown single-use pickup that walks along the ground, turns at walls and explodes on a timer
 * or when its health runs out. Throw leaves the animator paused, hides the pickup trigger and
 * starts a chain of coroutines: after BombActiveDelay HitOwnerAttack starts, and after
 * BombExplodeSeconds more DestroySelf shakes the camera and destroys the projectile. Projectile
 * callbacks keep the facing in step with the direction of movement on init, on a wall bounce,
 * after landing and when the turnaround animation ends. DoReset brings back the trigger and stops
 * the attack.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

[RequireComponent(typeof(WalkingThrowableProjectile))]

public class QuackBomb : SingleUseThrowablePickup
{
    /// <summary>
    /// The animator hashes are worked out once and shared by all instances.
    /// </summary>
    private static readonly int sTurnaroundHash = Animator.StringToHash("Turnaround");
    private static readonly int sMovingHash = Animator.StringToHash("Moving");
    private static readonly int sIsMovingHash = Animator.StringToHash("IsMoving");
    private static readonly int sIsArmedHash = Animator.StringToHash("IsArmed");

    private static readonly string sTurnAroundEvent = "TurnEnd";

    public Animator QuackBombAnimator;
    [Tooltip("An attack that only hits the player, used to ignore the player after throwing for a brief preiod")]
    [FormerlySerializedAs("HitPlayerAttack")]
    public Attack HitOwnerAttack;
    public ThrowableTrigger ThrowableTrigger;

    [Tooltip("Short delay before activating the bomb so that it doesn't harm the player")]
    public float BombActiveDelay = 0.2f;
    [Tooltip("Time in seconds before the bomb explodes after activating")]
    public float BombExplodeSeconds = 10f;

    private WalkingThrowableProjectile mWalkingProjectile;
    private AnimationEventHandler mAnimationEventHandler;

    protected override void Awake()
    {
        base.Awake();
		
        // The attack starts off and is only switched on by DelayBombActive after a throw.
        HitOwnerAttack.StopAttack();
        mWalkingProjectile = this.GetComponentWithAssert<WalkingThrowableProjectile>();
        mAnimationEventHandler = QuackBombAnimator.GetComponentWithAssert<AnimationEventHandler>();
        mWalkingProjectile.OnWallBounce += OnWallBounce;
        mWalkingProjectile.OnInitProjectile += OnInitProjectile;
        ObjectEventDispatcher.Subscribe<WalkingThrowableProjectile.OnGroundedEvent>(OnGrounded);

        ObjectEventDispatcher.Subscribe<HealthDepletedEvent>(OnHealthDepletedEvent);
    }

    protected override void OnDestroy()
    {
        mWalkingProjectile.OnWallBounce -= OnWallBounce;
        mWalkingProjectile.OnInitProjectile -= OnInitProjectile;
        ObjectEventDispatcher.Unsubscribe<WalkingThrowableProjectile.OnGroundedEvent>(OnGrounded);

        ObjectEventDispatcher.Unsubscribe<HealthDepletedEvent>(OnHealthDepletedEvent);
        base.OnDestroy();
    }

    void OnDisable()
    {
        // Outside pause, disabling cancels the pending activation and explosion timers and any
        // deferred rotation.
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        StopAllCoroutines();
    }

    protected void Update()
    {
        // When the turnaround animation's TurnEnd flag is set, the bomb faces its new direction
        // and goes back to the moving animation.
        if (mAnimationEventHandler.IsEndFlagSet(sTurnAroundEvent))
        {
            SetRotation();
            QuackBombAnimator.Play(sMovingHash);
        }

        if (Projectile.enabled && QuackBombAnimator.isActiveAndEnabled)
        {
            // Set every frame while the projectile is enabled. Nothing here clears it.
            QuackBombAnimator.SetBool(sIsArmedHash, true);
        }
    }

    public override void Throw(Vector3 initPos, ProjectileParams pparams, bool reenablePickup = true, bool reenablePhysics = true, bool reenableAnimator = true, bool spin = true)
    {
        //we don't re-enable th animator initially, as we want it to start paused on the first frame of the animation
        base.Throw(initPos, pparams, reenablePickup, reenablePhysics, reenableAnimator: false, spin: spin);

        //Disable when initially thrown, the only way to get it back is resetting
        ThrowableTrigger.gameObject.SetActive(false);
        // HitOwnerAttack stays off until BombActiveDelay has passed.
        HitOwnerAttack.StopAttack();
        StartCoroutine(DelayBombActive());
    }

    IEnumerator DelayBombActive()
    {
        yield return Yielders.Seconds(BombActiveDelay);

        HitOwnerAttack.StartAttack();

        //BOMB HAS ACTIVATED
        StartCoroutine(DelayBombExplode());
    }

    IEnumerator DelayBombExplode()
    {
        // Example: with the defaults the bomb explodes 0.2 + 10 = 10.2 seconds after the throw,
        // unless it is disabled or destroyed first.
        yield return Yielders.Seconds(BombExplodeSeconds);
        DestroySelf();
    }

    protected void DestroySelf()
    {
        CameraManager.Instance.TriggerCameraShake(ECameraShakePreset.Default, false);
        mWalkingProjectile.DestroySelf();
    }

    void OnWallBounce(RaycastHit wallHit)
    {
		// While walking, a wall only causes a turn through the turnaround animation, and only if
		// CanTurn allows it. In the air the facing changes at once.
		if (mWalkingProjectile.Walking)
		{
	        //Requires turning around
	        if (mWalkingProjectile.CanTurn())
	        {
	            QuackBombAnimator.Play(sTurnaroundHash);
	        }
		}
		else
		{
			SetRotation();
		}
    }

    void OnInitProjectile()
    {
        SetRotation();
    }

    void SetRotation()
    {
        SetFacingDirection(mWalkingProjectile.MovementDirection.AsScalar());
    }

    void OnGrounded(WalkingThrowableProjectile.OnGroundedEvent eventPrams)
    {
        FinishMouthScaleUp();

        QuackBombAnimator.SetBool(sIsMovingHash, true);
        // The rotation is applied at the end of the frame rather than at once.
        StartCoroutine(SetRotationEndOfFrame());
    }

    IEnumerator SetRotationEndOfFrame()
    {
        yield return Yielders.EndOfFrame;
        SetRotation();
    }

    public override void DoReset()
    {
        base.DoReset();

        ThrowableTrigger.gameObject.SetActive(true);
        HitOwnerAttack.StopAttack();
    }

    void OnHealthDepletedEvent(HealthDepletedEvent obj)
    {
        // Running out of health explodes the bomb at once, the same way the timer does.
        DestroySelf();
    }
}
