/*
 * Drives a throwable through its states: lying collectable, carried in the mouth, thrown as a
 * projectile, and dropped. Pickup, AttachToPlayer, Throw, Drop and Disable each reset colliders,
 * the Rigidbody, the visible model, the attack and the prompt animator, and ThrowableProjectile's
 * OnBeginStop and OnStop callbacks return it to a resting physical state. Landing sets
 * mHitSurface, which CheckAttackDeactivation (polled every half second after a throw) needs before
 * it can stop the attack. Broadcast player pick-up and release events toggle the pickup prompt and
 * reset-on-hit checks, and the mouth scale tweens swap between carry and collect models.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(ThrowableProjectile))]
[RequireComponent(typeof(Destroy))]
[RequireComponent(typeof(PoolableGameObject))]
[RequireComponent(typeof(OnDisableNotifier))]
public class ThrowablePickup : MonoBehaviour, IResettable {
    private static readonly int sPickedUpHash = Animator.StringToHash("PickedUp");
    /// <summary>
    /// Speed in Rigidbody units per second below which a landed throwable stops attacking.
    /// </summary>
    private static readonly float sMinHarmfulSpeed = 10.0f;

    public GameObject OnPickupEffect;
    public SerialisedWwiseID OnPickupWwiseEvent;

    public Animator PickupPromptAnimator;
    public SimpleRotate ThrowSpinTweener;

    public Transform FacingDirection;

    [Header("Trail")]
    public GameObject OnThrownTrailEffect;
    public Vector3 TrailPositionOffset;
    public Vector3 TrailRotationOffset;
    [Header("Mouth Carry")]
    public Vector3 MouthPickedUpOffset;
    public Vector3 MouthPickedUpRotation;
    public SimpleTweener MouthPickedUpScaleTween;

    [Header("Dropped")]
    public Vector3 DroppedOffset;
    public Vector3 DroppedRotation;

    public ThrowableType Type;

    public Collider PickupTrigger;
    public Collider MainCollision;
    public Attack MyAttack;

    public bool StartAsKinematic;

    public GameObject CarryModel;
    public GameObject MouthCarryModel;
    public GameObject CollectModel;

    public GameObject[] EnableOnPickup;
    public bool ReparentWhenReleased;

    [HideInInspector]
    public ThrowableProjectile Projectile;

    public Action<ThrowablePickup> OnPickedUp;

    public float GrabRadius = 0.85f;

    public bool InvulnerableWhenInactive = true;

    /// <summary>
    /// Scale measured with no parent, so it stays the same whoever carries the object.
    /// </summary>
    private Vector3 mStartScale;
    private Vector3 mMouthModelStartScale;
    /// <summary>
    /// Alias of MouthCarryModel that SetCollectableModel swaps against CollectModel.
    /// </summary>
    private GameObject mCarryModel;

    private Rigidbody mRigidBody;
    private RigidbodyMover mRigidBodyMover;
    private Destroy mDestroy;

    /// <summary>
    /// Set by OnProjectileStop and cleared on throw or reset; CheckAttackDeactivation does nothing
    /// until it is true.
    /// </summary>
    private bool mHitSurface;

    /// <summary>
    /// Trail spawned by Throw; StopTrail returns it to the pool and nulls it, so repeat calls do
    /// nothing.
    /// </summary>
    private PoolableGameObject mPoolableTrailEffect;

    public ThrowablePickupReset ThrowablePickupReset { get; private set; }
    public ObjectEventDispatcher ObjectEventDispatcher { get; private set; }
    public PoolableGameObject PoolableGameObject { get; private set; }

    private OnDisableNotifier mOnDisableNotifier;

    private StartConversationOnTriggerEnter mPickupPrompt;
    private DestroyOnHit mDestroyOnHit;
    private ResetPositionOnHit mResetPositionOnHit;
    private ForceVolumeUserSettings mForceVolumeUserSettings;


    private AttackTypes mAttackType;
    public AttackTypes AttackType { get { return mAttackType; } }

    /// <summary>
    /// Stored once so Subscribe and Unsubscribe are given the same delegate instance.
    /// </summary>
    private EventDispatcher<SimpleTweenerTweenFinishEvent>.EventCallback mMouthScaleUpComplete;

    protected Attackable mAttackable;

    protected virtual void Awake()
    {
        // Optional; when present its invulnerability follows the pickup state.
        mAttackable = GetComponent<Attackable>();

        Projectile = this.GetComponentWithAssert<ThrowableProjectile>();
        mRigidBody = this.GetComponentWithAssert<Rigidbody>();
        mRigidBodyMover = this.GetComponentWithAssert<RigidbodyMover>();
        mDestroy = this.GetComponentWithAssert<Destroy>();
        mOnDisableNotifier = this.GetComponentWithAssert<OnDisableNotifier>();
        PoolableGameObject = this.GetComponentWithAssert<PoolableGameObject>();

        ObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();

        // These components are optional and every later use checks them for null.
        ThrowablePickupReset = GetComponent<ThrowablePickupReset>();
        mPickupPrompt = GetComponentInChildren<StartConversationOnTriggerEnter>();
        mDestroyOnHit = GetComponent<DestroyOnHit>();
        mResetPositionOnHit = GetComponent<ResetPositionOnHit>();
        mForceVolumeUserSettings = GetComponent<ForceVolumeUserSettings>();

        mMouthScaleUpComplete = MouthScaleUpComplete;

        // Without MyAttack, the attack type comes from the projectile's OnHitAttack object, which
        // must then have an Attack.
        if (MyAttack)
        {
            mAttackType = MyAttack.AttackType;
        }
        else
        {
            mAttackType = Projectile.OnHitAttack.GetComponentWithAssert<Attack>().AttackType;
        }

        // Detaching keeps world scale, so localScale briefly equals world scale: a child at 0.5
        // under a parent at 2 reads 1, then the parent is restored.
        Transform save = transform.parent;
        transform.SetParent(null);
        mStartScale = transform.localScale;
        transform.SetParent(save);
        mCarryModel = MouthCarryModel;

        if (MouthCarryModel)
        {
            mMouthModelStartScale = MouthCarryModel.transform.localScale;
        }

        // Every subscription here is removed in OnDestroy.
        Projectile.OnBeginStop += OnProjectileBeginStop;
        Projectile.OnStop += OnProjectileStop;

        EventDispatcher<PlayerPickedUpItemEvent>.Subscribe(OnPlayerPickedUpItem);
        EventDispatcher<PlayerReleasedItemEvent>.Subscribe(OnPlayerReleasedItem);

        ObjectEventDispatcher.Subscribe<WalkingThrowableProjectile.OnGroundedEvent>(OnWalkingProjectileGrounded);
    }

    protected virtual void OnDestroy()
    {
        Projectile.OnBeginStop -= OnProjectileBeginStop;
        Projectile.OnStop -= OnProjectileStop;

        EventDispatcher<PlayerPickedUpItemEvent>.Unsubscribe(OnPlayerPickedUpItem);
        EventDispatcher<PlayerReleasedItemEvent>.Unsubscribe(OnPlayerReleasedItem);

        ObjectEventDispatcher.Unsubscribe<WalkingThrowableProjectile.OnGroundedEvent>(OnWalkingProjectileGrounded);
    }

    private void OnEnable()
    {
        // While paused the object keeps whatever state it was disabled in.
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        SetEnableOnPickup(false);
        // Returns to the collectable state; with StartAsKinematic the body is kinematic and the
        // main collider off.
        EnableCollidersAndPhysics(true, !StartAsKinematic, !StartAsKinematic);
        Projectile.Disable();
        StopAttack();
        if (mDestroyOnHit)
            mDestroyOnHit.CheckOnTriggerEnter = mDestroyOnHit.CheckOnCollisionEnter = true;

        if (PickupPromptAnimator && PickupPromptAnimator.isActiveAndEnabled)
            PickupPromptAnimator.SetBool(sPickedUpHash, false);

        if (mAttackable)
            mAttackable.IsInvulnerable = InvulnerableWhenInactive;
    }

    /// <summary>
    /// Reacts to any broadcast release, not only of this object, restoring the prompt and
    /// reset-on-hit checks.
    /// </summary>
    void OnPlayerReleasedItem(PlayerReleasedItemEvent ev)
    {
        if (mPickupPrompt)
            mPickupPrompt.enabled = true;
        if (mResetPositionOnHit)
        {
            mResetPositionOnHit.CheckOnTriggerEnter = true;
            mResetPositionOnHit.CheckOnCollisionEnter = true;
        }
    }

    /// <summary>
    /// Any broadcast pick-up hides the prompt, stops reset-on-hit checks and ignores force volumes
    /// until OnProjectileStop or OnPlayerDropped turns them back on.
    /// </summary>
    void OnPlayerPickedUpItem(PlayerPickedUpItemEvent ev)
    {
        if (mPickupPrompt)
            mPickupPrompt.enabled = false;
        if (mResetPositionOnHit)
        {
            mResetPositionOnHit.CheckOnTriggerEnter = false;
            mResetPositionOnHit.CheckOnCollisionEnter = false;
        }
        if (mForceVolumeUserSettings)
            mForceVolumeUserSettings.IsAffectedByForce = false;
    }

    /// <summary>
    /// Sets scale while unparented so it is world scale; SetParent then keeps that world scale
    /// under the old parent.
    /// </summary>
    public void ResetToStartScale()
    {
        Transform old = transform.parent;
        transform.parent = null;
        transform.localScale = mStartScale;
        transform.SetParent(old);
    }

    /// <summary>
    /// Component-wise product: start scale (1,1,1) with scale (2,1,1) gives (2,1,1) in world terms.
    /// </summary>
    public void SetScale(Vector3 scale)
    {
        Transform old = transform.parent;
        transform.parent = null;
        transform.localScale = Vector3.Scale(mStartScale, scale);
        transform.SetParent(old);
    }

    public virtual void DoReset()
    {
        SetCollectableModel(true);
        mHitSurface = false;
        // The prompt comes back only if player 0 is not already carrying something.
        if (mPickupPrompt)
            mPickupPrompt.enabled = !DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0).MyPlayerThrow.IsCarryingItem();
        StopThrowSpin();
        StopTrail();
        SetFacingDirection(1.0f);
        // Ends any pending mouth scale-up tween and drops its finish subscription.
        MouthScaleUpComplete(null);
    }

    public virtual void Pickup()
    {
        if (OnPickupEffect)
        {
            var effect = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(OnPickupEffect, transform.position, transform.rotation);
        }

        if (OnPickupWwiseEvent.IsValid())
        {
            AudioEngine.PostEvent(OnPickupWwiseEvent, gameObject);
        }
            

        // Undoes the Z freeze Drop applies in 2D scenes, so the carried object can follow the
        // player freely.
        mRigidBody.constraints &= ~RigidbodyConstraints.FreezePositionZ;

        Projectile.Disable();
        StopAttack();

        // Shows the carry model; colliders and physics are left for AttachToPlayer.
        SetCollectableModel(false);
        ResetMouthScale();
        StopThrowSpin();
        SetEnableOnPickup(true);
        if (mDestroyOnHit)
            mDestroyOnHit.CheckOnTriggerEnter = mDestroyOnHit.CheckOnCollisionEnter = false;

        if (OnPickedUp != null)
            OnPickedUp(this);

        if (PickupPromptAnimator)
            PickupPromptAnimator.SetBool(sPickedUpHash, true);

        if (mAttackable)
            mAttackable.IsInvulnerable = true;
    }

    public virtual void Throw(Vector3 initPos, ProjectileParams pparams, bool reenablePickup = true, bool reenablePhysics = true, bool reenableAnimator = true, bool spin = true)
    {
        if (OnThrownTrailEffect)
        {
            // The trail is spawned with the configured offsets and this transform, and kept so
            // StopTrail can return it.
            mPoolableTrailEffect = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(OnThrownTrailEffect, TrailPositionOffset, Quaternion.Euler(TrailRotationOffset), null, transform, true);
        }

        // The projectile is set up from initPos, while Drop places the body at its current
        // position.
        Projectile.InitProjectile(initPos, pparams);

        Drop(transform.position, reenablePickup, reenablePhysics, reenableAnimator);
        // Must follow Drop, which turns gravity on; this second call turns it off so the flight
        // comes from the projectile rather than Rigidbody gravity.
        EnableCollidersAndPhysics(reenablePickup, reenablePhysics, false);

        Projectile.Fire();
        StartAttack();
        mHitSurface = false;

        if (PickupPromptAnimator)
            PickupPromptAnimator.SetBool(sPickedUpHash, true);

        if (spin)
            StartThrowSpin();

        // Polls immediately and then every 0.5 seconds until CancelInvoke in Destroy, Disable or
        // AttachToPlayer.
        InvokeRepeating("CheckAttackDeactivation", 0.0f, 0.5f);

        if (mAttackable)
            mAttackable.IsInvulnerable = false;
    }

    public void Destroy()
    {
        // Stops the attack polling before the Destroy component takes over.
        CancelInvoke();
        mDestroy.DestroyObject();
    }

    public virtual void Drop(Vector3 initPos, bool reenablePickup = true, bool reenablePhysics = true, bool reenableAnimator = true)
    {
        // In 2D scenes the object is put on the z = 0 plane and locked there until Pickup.
        if (DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D)
        {
            initPos.z = 0.0f;
            mRigidBody.constraints |= RigidbodyConstraints.FreezePositionZ;
        }

        // DroppedRotation is applied in world space and DroppedOffset added to initPos.
        transform.parent = null;
        transform.rotation = Quaternion.Euler(DroppedRotation);
        transform.position = initPos + DroppedOffset;

        // Copies the pose to the Rigidbody so the next physics step starts from the new place.
        mRigidBody.rotation = transform.rotation;
        mRigidBody.position = transform.position;

        // Unity only moves root objects between scenes, so this must come after clearing the
        // parent.
        UnityEngine.SceneManagement.SceneManager.MoveGameObjectToScene(gameObject, DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.gameObject.scene);

        EnableCollidersAndPhysics(reenablePickup, reenablePhysics, true);

        SetCollectableModel(true);

        if (mDestroyOnHit)
            mDestroyOnHit.CheckOnTriggerEnter = mDestroyOnHit.CheckOnCollisionEnter = true;

        if (PickupPromptAnimator)
        {
            // Throw passes reenableAnimator through, so a thrown object can keep showing the
            // picked-up prompt state.
            if (reenableAnimator)
                PickupPromptAnimator.SetBool(sPickedUpHash, false);
        }

        if (mAttackable)
            mAttackable.IsInvulnerable = InvulnerableWhenInactive;
    }

    public void OnPlayerDropped()
    {
        if (mForceVolumeUserSettings)
            mForceVolumeUserSettings.IsAffectedByForce = true;
    }

    /// <summary>
    /// Drops in place with pickup, physics and animator all re-enabled.
    /// </summary>
    public void OnAttacked()
    {
        Drop(transform.position);
    }

    public void Disable()
    {
        EnableCollidersAndPhysics(false, false, false);
        StopAttack();
        // A projectile that destroys itself on hit is left alone here.
        if (!Projectile.DestroysOnHit)
            Projectile.Disable();
        if (ThrowSpinTweener)
        {
            ThrowSpinTweener.enabled = false;
            // Unlike StopThrowSpin this clears world rotation and also disables the prompt
            // animator entirely.
            ThrowSpinTweener.transform.rotation = Quaternion.identity;
        }

        if (PickupPromptAnimator)
            PickupPromptAnimator.enabled = false;

        CancelInvoke();
    }

    public void EnableCollidersAndPhysics(bool reenablePickup, bool reenablePhysics, bool useGravity)
    {
        // Force the thing off before enabling the pickup
        PickupTrigger.enabled = false;
        // This always notifies OnDisableNotifier subscribers, even when reenablePhysics turns the
        // collider straight back on.
        SetMainCollisionEnabled(false);

        // Then turn it on
        PickupTrigger.enabled = reenablePickup;
        SetMainCollisionEnabled(reenablePhysics);

        // useGravity only matters for a non-kinematic body; kinematic bodies keep their last
        // interpolation setting.
        if (reenablePhysics)
        {
            mRigidBody.isKinematic = false;
            mRigidBody.interpolation = RigidbodyInterpolation.Interpolate;
            mRigidBody.useGravity = useGravity;
        }
        else
        {
            mRigidBody.isKinematic = true;
        }
        // Velocities are cleared in every case so no momentum survives a state change.
        mRigidBody.angularVelocity = Vector3.zero;
        mRigidBody.velocity = Vector3.zero;

        mRigidBodyMover.DoReset();
    }

    void SetMainCollisionEnabled(bool enable)
    {
        // Subscribers hear about the disable before the collider is turned off.
        if (!enable)
            mOnDisableNotifier.NotifySubscribers();

        MainCollision.enabled = enable;
    }

    public void AttachToPlayer(Transform parent)
    {
        // Kinematic with no interpolation so it follows the parent exactly each frame.
        mRigidBody.isKinematic = true;
        mRigidBody.interpolation = RigidbodyInterpolation.None;
        SetMainCollisionEnabled(false);
        // The pickup trigger stays on while carried.
        PickupTrigger.enabled = true;

        transform.parent = parent;
        transform.localRotation = Quaternion.Euler(MouthPickedUpRotation);
        transform.localPosition = MouthPickedUpOffset;

        // A carried object no longer polls for attack deactivation.
        CancelInvoke();
    }

    protected virtual void OnProjectileBeginStop()
    {
        // Keeps the pickup trigger as it is while restoring physics with gravity.
        EnableCollidersAndPhysics(PickupTrigger.enabled, true, true);
        StopTrail();
        StopThrowSpin();
    }

    protected virtual void OnProjectileStop()
    {
        mHitSurface = true;

        if (PickupPromptAnimator && PickupPromptAnimator.isActiveAndEnabled)
            PickupPromptAnimator.SetBool(sPickedUpHash, false);

        // Force volumes were ignored since the pick-up event.
        if (mForceVolumeUserSettings)
            mForceVolumeUserSettings.IsAffectedByForce = true;
    }

    public void SetCollectableModel(bool collectable)
    {
        // Does nothing unless both models are assigned.
        if (mCarryModel != null && CollectModel != null)
        {
            CollectModel.SetActive(collectable);
            mCarryModel.SetActive(!collectable);
        }
    }

    public void SetFacingDirection(float direction)
    {
        if (FacingDirection)
            FacingDirection.transform.localEulerAngles = new Vector3(0, direction == 1.0f ? 0.0f : 180.0f, 0);
    }

    public float FacingDirectionAsScalar()
    {
        // Returns -1 only for a yaw of exactly 180, so SetFacingDirection(-1) reads back as -1 and
        // anything else as 1.
        if (FacingDirection && FacingDirection.transform.localEulerAngles.y == 180.0f)
            return -1.0f;
        else
            return 1.0f;
    }
        
    public void SetEnableOnPickup(bool pickedUp)
    {
        // Every element must be assigned; active only while carried.
        for (int i = 0; i < EnableOnPickup.Length; ++i)
            EnableOnPickup[i].SetActive(pickedUp);
    }

    public void ResetMouthScale()
    {
        if (MouthPickedUpScaleTween)
        {
            // Relies on MouthCarryModel being assigned whenever the tween is.
            MouthCarryModel.transform.localScale = mMouthModelStartScale;
            MouthPickedUpScaleTween.InitialiseTween();
            MouthPickedUpScaleTween.enabled = false;
        }
    }

    public void StartMouthScaleDown(TweenParams tweenParams)
    {
        if (MouthPickedUpScaleTween)
        {
            MouthPickedUpScaleTween.Params = tweenParams;
            MouthPickedUpScaleTween.InitialiseTween();
            MouthPickedUpScaleTween.enabled = true;
        }
    }

    public void StartResetMouthScaleUp(TweenParams tweenParams)
    {
        if (MouthPickedUpScaleTween)
        {
            SetCollectableModel(false);
            MouthPickedUpScaleTween.Params = tweenParams;
            MouthPickedUpScaleTween.InitialiseTween();
            // Starting at full progress and inverting plays the scale tween back toward the start.
            MouthPickedUpScaleTween.Tween.SetProgress(1.0f);
            MouthPickedUpScaleTween.Tween.InvertTween();
            MouthPickedUpScaleTween.enabled = true;
            // Any tween-finish event on this object's dispatcher ends the scale-up, including one
            // raised by another SimpleTweener.
            ObjectEventDispatcher.Subscribe<SimpleTweenerTweenFinishEvent>(mMouthScaleUpComplete);
        }
    }

    void MouthScaleUpComplete(SimpleTweenerTweenFinishEvent obj)
    {
        FinishMouthScaleUp();
    }

    /// <summary>
    /// Unsubscribes, rewinds and disables the tween, then shows the collectable model again.
    /// </summary>
    protected void FinishMouthScaleUp()
    {
        if (MouthPickedUpScaleTween)
        {
            ObjectEventDispatcher.Unsubscribe<SimpleTweenerTweenFinishEvent>(mMouthScaleUpComplete);
            MouthPickedUpScaleTween.InitialiseTween();
            MouthPickedUpScaleTween.enabled = false;
            SetCollectableModel(true);
        }
    }

    public void FinishMouthScaleDown()
    {
        if (MouthPickedUpScaleTween)
        {
            // Jumps the tween to its end instead of letting it finish.
            MouthPickedUpScaleTween.CompleteTween();
            MouthPickedUpScaleTween.enabled = false;
        }
    }

    public void CheckAttackDeactivation()
    {
        if (mHitSurface)
        {
            // After landing, a speed of 12 keeps the attack running and 8 stops it; before landing
            // nothing is stopped.
            if (mRigidBody.velocity.magnitude < sMinHarmfulSpeed && MyAttack && MyAttack.IsActive())
            {
                StopAttack();
            }
        }
    }

    void StopAttack()
    {
        if (MyAttack)
            MyAttack.StopAttack();
        // Stopping the attack always ends the trail too.
        StopTrail();
    }

    public void StopTrail()
    {
        if (mPoolableTrailEffect)
        {
            mPoolableTrailEffect.ReturnToPool();
            mPoolableTrailEffect = null;
        }
    }

    void StartThrowSpin()
    {
        if (ThrowSpinTweener)
            ThrowSpinTweener.enabled = true;
    }

    void StopThrowSpin()
    {
        if (ThrowSpinTweener)
        {
            ThrowSpinTweener.enabled = false;
            // Resets local rotation so the model is square to its parent.
            ThrowSpinTweener.transform.localRotation = Quaternion.identity;
        }
    }

    void StartAttack()
    {
        if (MyAttack)
            MyAttack.StartAttack();
    }

    /// <summary>
    /// Callbacks run whenever the main collider is disabled through SetMainCollisionEnabled.
    /// </summary>
    public void SubscribeToOnDisable(Action<OnDisableNotifier> callback)
    {
        mOnDisableNotifier.Subscribe(callback);
    }

    public void UnsubscribeFromOnDisable(Action<OnDisableNotifier> callback)
    {
        mOnDisableNotifier.Unsubscribe(callback);
    }

    /// <summary>
    /// A walking projectile stops spinning as soon as it lands.
    /// </summary>
    void OnWalkingProjectileGrounded(WalkingThrowableProjectile.OnGroundedEvent obj)
    {
        StopThrowSpin();
    }
}
