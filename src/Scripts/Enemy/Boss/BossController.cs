/*
 * Drives the boss. It tracks the player, feeds side and lean values to the animator, and switches
 * animation states through SetState. After each health or armour loss it runs a recovery cycle. A
 * hit interrupts the running attack sequence and makes the boss invulnerable for a window that can
 * grow while the player stays near. A short flashing finishing window follows, and then the
 * generic attack resumes. Projectiles, throwables and attack modules started during attacks are
 * tracked so that StopAll and interrupts can tear them down. Dropping and picking up the hive mind
 * switches the boss's attackable type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Com.LuisPedroFonseca.ProCamera2D;

public class BossController : MobileEnemyController {

	public static readonly int sDefaultRotationStrength = 5;
	/// <summary>
	/// Half the room width in units. Side values divide an x coordinate by it and clamp the result
	/// to -1..1.
	/// </summary>
	private static readonly float sHalfRoomSize = 10f ;
	private static readonly int sSideHash = Animator.StringToHash("Side");
	private static readonly int sPlayerSideHash = Animator.StringToHash("PlayerSide");
	private static readonly int sAttackedHash = Animator.StringToHash("Attacked");
	/// <summary>
	/// Animator event flag polled in Update to finish the hive mind pickup.
	/// </summary>
	private static readonly string sHiveMindPickedUp = "HiveMindPickedUp";

	public PlayerTargetTracker PlayerTracker {
		get;
		private set;
	}

	public BossLookAt LookAt {
		get;
		private set;
	}

	/// <summary>
	/// When set, SetDead skips the base death handling. When called with true, it still stops
	/// everything and dispatches BossKilledEvent.
	/// </summary>
	public bool OnlyKilledWithHiveMind;

	public SplinePathFollowerMoveToPosition MoveToPosition;

	public ProjectileLauncher CaneProjectileLauncher;
	public Transform GroundReference;

	public DevBool LogStateChanges;
	public DevBool LogActiveAttacks;

	[Header("Hive Mind")]
	public GameObject HiveMind;
	public ModelHookID HiveMindHook;
	public float HiveMindDropForce = 10f;
	public GameObject HiveMindDissapearFX;

    /// <summary>
    /// Cap on total recovery time. Extensions for a nearby player stop once mTotalRecoveryTime
    /// reaches it.
    /// </summary>
    public float MaxRecoveryTime;
	[Header("Recovery")]
	public float RecoveryWindow = 1f;
	public float RecoveryFinishingWindow = 0.5f;
	public float RecoverySafeRadius = 4f;
	public float NoHiveMindRecoveryWindow = 1f;
	public float PlayerInsideRecoveryIncrement = 1f;
	/// <summary>
	/// Seconds left in the current recovery or finishing window. Zero or less means CanAttack is
	/// true.
	/// </summary>
	private float mRecoveryWindowTime = 0;

	public bool CanAttack {
		get { return mRecoveryWindowTime <= 0f; }
	}
	
	private BossAttackScheduler mBossAttackScheduler;
	private PathFollowerAgentLookAt mPathFollowerAgentLookAt;
	/// <summary>
	/// Attack modules that reported starting and have not yet reported stopping, kept in step with
	/// the start and stop events.
	/// </summary>
	private List<IEnemyAttackModule> mActiveAttackModules = new List<IEnemyAttackModule>(5);
	/// <summary>
	/// Projectiles and throwables launched during attacks. ClearBoundItems destroys whatever is
	/// still out.
	/// </summary>
	private List<Projectile> mBoundProjectiles = new List<Projectile>();
	private List<ThrowablePickup> mBoundThrowables  = new List<ThrowablePickup>();
	private BossAttackedEvent mAttackedEvent = new BossAttackedEvent();

	/// <summary>
	/// Cached handler delegates, so the same instance is added to and removed from
	/// OnReturnedToPool.
	/// </summary>
	private Action<PoolableGameObject> mOnProjectileReturnedToPool;
	private Action<PoolableGameObject> mOnThrowableReturnedToPool;

	private RigidbodyMover mRigibodyMover;

	private EnemyLeaning mLeaning;
	private Vector3 mLastPosition;

	private BossPlayerControl mPlayerControl;

	private BossState mCurrentState;
	private BossStunned mBossStunned;
	private BossFlash mHitFlash;
	private VisualEffects mEffects;
	/// <summary>
	/// Sum of all windows granted since the last hit. OnAttacked resets it to zero.
	/// </summary>
	private float mTotalRecoveryTime;
	/// <summary>
	/// True while the finishing window runs. The next countdown end then calls FinishRecovery
	/// instead of CheckRecoveryTimeEnd.
	/// </summary>
	private bool mRecoveryFinishing;

	/// <summary>
	/// Shared animator states. Each wraps an animator state name, and its Restarts flag decides
	/// whether SetState replays it when it is already current.
	/// </summary>
	public class States {
		public static BossState Flying 				= new BossState("Flying", false); 
		public static BossState Idle 				= new BossState("Idle", false); 
		public static BossState Charging 			= new BossState("Charging", true); 
		public static BossState ChargeTurn 			= new BossState("ChargeTurn", true); 
		public static BossState CaneShooting 		= new BossState("CaneShooting", false); 
		public static BossState SniperShooting	 	= new BossState("SniperShooting", false); 
		public static BossState MissileShooting	 	= new BossState("MissileShooting", true); 
		public static BossState Laughing		 	= new BossState("LaughOnPlayerKilled", false); 
		public static BossState GroundPound		 	= new BossState("GroundPound", true); 
		public static BossState GroundPoundBuildUp 	= new BossState("GroundPound BuildUp", false); 
		public static BossState ControlledByPlayer 	= new BossState("ControlledByPlayer", true);
		public static BossState HiveMindLost	 	= new BossState("HiveMindLost", true); 
		public static BossState HiveMindPickup	 	= new BossState("HiveMindPickup", true); 
		public static BossState ShootUp				= new BossState("ShootUp", true); 
		public static BossState Throwing			= new BossState("Throwing", true);
		public static BossState CircleShooting			= new BossState("CircleShooting", true);
	}

	protected override void Awake() {
		base.Awake();

		mOnThrowableReturnedToPool = OnThrowableReturnedToPool;
		mOnProjectileReturnedToPool = OnProjectileReturnedToPool;

		LookAt = this.GetComponentWithAssert<BossLookAt>();
		mLeaning = this.GetComponentWithAssert<EnemyLeaning>();
		mEffects = Animator.GetComponentWithAssert<VisualEffects>();
		mHitFlash = this.GetComponentWithAssert<BossFlash>();
		mBossStunned = this.GetComponentWithAssert<BossStunned>();
		mPlayerControl = this.GetComponentWithAssert<BossPlayerControl>(); 
		PlayerTracker = this.GetComponentWithAssert<PlayerTargetTracker>();
		mRigibodyMover = RigidBody.GetComponentWithAssert<RigidbodyMover>();
		mBossAttackScheduler = this.GetComponentWithAssert<BossAttackScheduler>();
		mPathFollowerAgentLookAt = this.GetComponentInChildrenWithAssert<PathFollowerAgentLookAt>();
	}
	
	protected override void OnEnable() {
		base.OnEnable();

		// While paused, subscriptions are left as they are, so a disable and enable during pause
		// neither drops nor duplicates them.
		if (Singleton<PauseController>.instance.IsPaused) {
			return;
		}
	
		EventDispatcher<PlayerKilledEvent>.Subscribe(OnPlayerKilled);
		EventDispatcher<PlayerPickedUpItemEvent>.Subscribe(OnPlayerPickeUpItemEvent);
		ObjEventDispatcher.Subscribe<BossThrowEvent>(OnThrow);
		ObjEventDispatcher.Subscribe<ProjectileFiredEvent>(OnProjectileFired);
		ObjEventDispatcher.Subscribe<HealthArmourAlteredEvent>(OnHealthArmourAlteredEvent);
		ObjEventDispatcher.Subscribe<EnemyAttackModuleStopAttackEvent>(OnEnemyAttackModuleStopAttackEvent);
		ObjEventDispatcher.Subscribe<EnemyAttackModuleStartAttackEvent>(OnEnemyAttackModuleStartAttackEvent);
		ResetTransform();
	}
	
	protected override void Start() {
		base.Start();
		DoReset();
	}

	private void OnDisable() {
		if (Singleton<PauseController>.instance.IsPaused) {
			return;
		}

		EventDispatcher<PlayerKilledEvent>.Unsubscribe(OnPlayerKilled);
		EventDispatcher<PlayerPickedUpItemEvent>.Unsubscribe(OnPlayerPickeUpItemEvent);
		ObjEventDispatcher.Unsubscribe<EnemyAttackModuleStartAttackEvent>(OnEnemyAttackModuleStartAttackEvent);
		ObjEventDispatcher.Unsubscribe<EnemyAttackModuleStopAttackEvent>(OnEnemyAttackModuleStopAttackEvent);
		ObjEventDispatcher.Unsubscribe<HealthArmourAlteredEvent>(OnHealthArmourAlteredEvent);
		ObjEventDispatcher.Unsubscribe<ProjectileFiredEvent>(OnProjectileFired);
		ObjEventDispatcher.Unsubscribe<BossThrowEvent>(OnThrow);
	}

	/// <summary>
	/// Returns the boss to a living state with no current state. Player control and stun are turned
	/// off, the boss becomes vulnerable, bound items are cleared, the generic attack restarts and
	/// the hive mind pickup is hidden.
	/// </summary>
	public override void DoReset() {
		SetDead(false);
		mCurrentState = null;
		mPlayerControl.enabled = false;
		mBossStunned.enabled = false;
		Attackable.IsInvulnerable = false;
		Attackable.Type = EAttackables.Boss;
		StopAll();
		Attacker.StartAttack(AttackTypes.BossGeneric);

		if (HiveMind) {
			HiveMind.gameObject.SetActive(false);
		}
	}

    private void Update() {
	    if (IsDead) {
		    return;
	    }

	    UpdateRecoveryTime();
	    UpdateAnimation();

	    // The pickup animation raises this flag. Only then is the hive mind shown back on the
	    // model and the normal attackable type restored.
	    if (mCurrentState == States.HiveMindPickup && AnimEventHandler.IsUpdateFlagSet(sHiveMindPickedUp)) {
		    HiveMind.gameObject.SetActive(false);
		    ModelHookLookup.GetModelHookTransform(HiveMindHook).gameObject.SetActive(true);
		    SetState(null);
		    Attackable.Type = EAttackables.Boss;
	    }
    }

    /// <summary>
    /// Counts the window down each frame. When the time runs out, the recovery phase either extends
    /// or moves to finishing, and the finishing phase ends recovery. While time remains, a player
    /// leaving the safe radius cuts recovery short.
    /// </summary>
    private void UpdateRecoveryTime() {
	    if (MoveMath.CountdownToZero(ref mRecoveryWindowTime, Time.deltaTime)) {
		    if (!mRecoveryFinishing) {
				CheckRecoveryTimeEnd();
		    } else {
			    FinishRecovery();
		    }
	    } else if (PlayerJustLeftRecoverySafeRadius()) {
		    StartRecoveryFinishTimer();
	    }
    }

    private void CheckRecoveryTimeEnd() {
	    // Example with RecoveryWindow 1, PlayerInsideRecoveryIncrement 1 and MaxRecoveryTime 3,
	    // and the player staying near. The window runs out at totals 1 and 2 and is extended each
	    // time. At total 3, finishing starts even though the player is still close.
	    if (IsPlayerInsideRadius(RecoverySafeRadius) && mTotalRecoveryTime < MaxRecoveryTime) {
		    IncreaseInvulnerableWindow(PlayerInsideRecoveryIncrement);
	    } else {
		    StartRecoveryFinishTimer();
	    }
    }

    /// <summary>
    /// Invulnerability is lifted. The generic attack resumes only when the hive mind is not lost
    /// and the player is not controlling the boss.
    /// </summary>
    private void FinishRecovery() {
	    Attackable.IsInvulnerable = false;
	    Armour.Invulnerable = false;

	    if ((mCurrentState != States.HiveMindLost) &&
	        (mCurrentState != States.ControlledByPlayer)) {
		    Attacker.StartAttack(AttackTypes.BossGeneric);
	    }
    }

    /// <summary>
    /// Reuses the same countdown for the finishing phase and flashes the quick color for exactly
    /// its length.
    /// </summary>
    private void StartRecoveryFinishTimer() {
	    mRecoveryWindowTime = RecoveryFinishingWindow;
		mRecoveryFinishing = true;
	    mHitFlash.Duration = RecoveryFinishingWindow;
	    mHitFlash.StartFlash(mHitFlash.QuickColor);
    }

    /// <summary>
    /// Only counts once the total exceeds RecoveryWindow, which after a normal hit means at least
    /// one extension has been granted. During the first window the player may come and go freely.
    /// </summary>
    private bool PlayerJustLeftRecoverySafeRadius() {
	    return (!mRecoveryFinishing && (mRecoveryWindowTime > 0f) &&
	            (mTotalRecoveryTime > RecoveryWindow) && !IsPlayerInsideRadius(RecoverySafeRadius));
    }

    private bool IsPlayerInsideRadius(float radius) {
	    // Overlap test against the player layer around the boss body.
	    return Physics.CheckSphere(EnemyMain.transform.position, radius, Layers.LayerPlayer.Mask);
    }

    private void FixedUpdate() {
	    // When the path follower's look-at is off, the mover is told to refresh rotation each
	    // physics step; that is when BossLookAt applies its rotation.
	    if (!mPathFollowerAgentLookAt.enabled) {
		    mRigibodyMover.SetRequiresRotationUpdate();
	    }
    }
    
    private void UpdateAnimation() {
    	// Example: a local x of 5 gives Side 0.5, and an x of -15 clamps to -1. PlayerSide works
    	// the same way on the player's world x offset from the boss.
    	Animator.SetFloat(sSideHash, GetSideValueAtPoint(EnemyMain.transform.localPosition));
    	Animator.SetFloat(sPlayerSideHash, Mathf.Clamp((PlayerTracker.GetAsTransform().position - EnemyMain.transform.position).x / sHalfRoomSize, -1f, 1f));
    	// Leaning takes this frame's displacement, so mLastPosition must be stored only after it.
    	mLeaning.Apply(EnemyMain.transform.position - mLastPosition);
    	mLastPosition = EnemyMain.transform.position;
    }

	public float GetSideValueAtPoint(Vector3 position) {
		return Mathf.Clamp(position.x / sHalfRoomSize, -1f, 1f);
	}
    
    private void OnHealthArmourAlteredEvent(HealthArmourAlteredEvent ev) {
    	// Any armour loss counts as a hit, the same as a health loss.
    	if (ev.NewArmour < ev.PreviousArmour) {
			OnAttacked();
		}
    }

    protected override void OnHealthAlteredEvent(HealthAlteredEvent ev) {
        base.OnHealthAlteredEvent(ev);

		if (ev.NewHealth < ev.PreviousHealth) {
			OnAttacked();
		}
    }

    protected override void SetDead(bool dead) {
	    if (!OnlyKilledWithHiveMind) {
			base.SetDead(dead);
	    }
		
		// Dying stops all attacks and tracked items before announcing the kill.
		if (dead) {
			StopAll();
			EventDispatcher<BossKilledEvent>.Dispatch();
		}
	}

	private void StopAll() {
		Attacker.StopAllAttacks();
		mPathFollower.enabled = false;
		mPathFollowerAgentLookAt.enabled = false;

		mBossAttackScheduler.Stop();

		// A dead boss keeps whatever facing it was given.
		if (!IsDead) {
		    LookAt.SetDefault();
		}
		
		ClearBoundItems();
	}

	private void OnAttacked() {
		// Only when the running sequence accepts the interrupt is the boss forced to Idle and its
		// projectiles and active modules torn down. Setting the state to null afterwards lets the
		// next SetState play even if it asks for Idle again.
		if (mBossAttackScheduler.CurrentSequence && mBossAttackScheduler.CurrentSequence.Interrupt()) {
			SetState(States.Idle);
			LookAt.SetDefault();
			mCurrentState = null;
			ClearBoundProjectiles();
			StopActiveAttackModules();
		} 

		mRecoveryFinishing = false;
		mTotalRecoveryTime = 0f;

		if (!IsDead) {
			// With armour at 0 the window is NoHiveMindRecoveryWindow, otherwise RecoveryWindow.
			// Either way the total restarts from that value.
			IncreaseInvulnerableWindow(Armour.CurrentArmour <= 0 ? NoHiveMindRecoveryWindow : RecoveryWindow);
		}

		Animator.SetTrigger(sAttackedHash);
		EventDispatcher<BossAttackedEvent>.Dispatch();
		ObjEventDispatcher.Dispatch<BossAttackedEvent>(mAttackedEvent);

		// A dead boss turns to face the camera, ignoring height.
		if (IsDead) {
			Vector3 direction = ProCamera2D.Instance.transform.position - EnemyMain.transform.position;
			direction.y = 0;
			LookAt.SetDirection(direction.normalized);
		}
	}

	public void Stun() {
		Attacker.StopAttack(AttackTypes.BossGeneric);
		mBossAttackScheduler.Stop();
		mBossStunned.enabled = true;
	}

	private void OnProjectileFired(ProjectileFiredEvent firedEvent) {
		// The Contains check keeps a projectile from being subscribed twice if it is fired again
		// while still tracked.
		if (!mBoundProjectiles.Contains(firedEvent.Projectile)) {
			firedEvent.Projectile.PoolableGameObject.OnReturnedToPool += mOnProjectileReturnedToPool;
			mBoundProjectiles.Add(firedEvent.Projectile);
		}
	}

	private void OnThrow(BossThrowEvent throwEvent) {
		if (!mBoundThrowables.Contains(throwEvent.Throwable)) {
			throwEvent.Throwable.PoolableGameObject.OnReturnedToPool += mOnThrowableReturnedToPool;
			mBoundThrowables.Add(throwEvent.Throwable);
		}
	}

	public void ClearBoundItems() {
		ClearBoundProjectiles();
		ClearBoundThrowables();
		ClearFXs();
	}
	
	public void ClearFXs() {
		mEffects.StopEffects();
	}

	public void ClearBoundThrowables() {
		// Each throwable plays its hit effect where it is before being destroyed. Its handler is
		// removed first, so the return-to-pool callback cannot edit the list during the loop.
		for (int i = 0; i < mBoundThrowables.Count; i++) {
			mBoundThrowables[i].Projectile.PlayHitFX(mBoundThrowables[i].transform.position);
			mBoundThrowables[i].PoolableGameObject.OnReturnedToPool -= mOnThrowableReturnedToPool;
			mBoundThrowables[i].Destroy();
		}

		mBoundThrowables.Clear();
	}

	private void ClearBoundProjectiles() {
		for (int i = 0; i < mBoundProjectiles.Count; i++) {
			mBoundProjectiles[i].PoolableGameObject.OnReturnedToPool -= mOnProjectileReturnedToPool;
			mBoundProjectiles[i].DestroySelf();
		}
		
		mBoundProjectiles.Clear();
	}

	public void StopActiveAttackModules() {
		// Iterates backwards because stopping a module may raise its stop event, which removes it
		// from this list.
		for (int i = mActiveAttackModules.Count - 1; i >= 0; i--) {
			mActiveAttackModules[i].StopAttack();
		}
		
		mActiveAttackModules.Clear();
	}

	private void OnEnemyAttackModuleStartAttackEvent(EnemyAttackModuleStartAttackEvent eventParams) {
		if (!mActiveAttackModules.Contains(eventParams.AttackModule)) {
			mActiveAttackModules.Add(eventParams.AttackModule);
		}
	}
	
	private void OnEnemyAttackModuleStopAttackEvent(EnemyAttackModuleStopAttackEvent eventParams) {
		mActiveAttackModules.Remove(eventParams.AttackModule);
	}

	public Vector3 GetDirectionToTargetFrom(Vector3 origin) {
		return (PlayerTracker.GetAsTransform().position - origin).normalized;
	}
	
	public Vector3 GetDirectionToTarget() {
		return GetDirectionToTargetFrom(EnemyMain.transform.position);
	}

	private void OnThrowableReturnedToPool(PoolableGameObject poolable) {
		// Removes by component. If the object is not tracked, the list is unchanged.
		mBoundThrowables.Remove(poolable.GetComponent<ThrowablePickup>());
		poolable.OnReturnedToPool -= mOnThrowableReturnedToPool;
	}

	private void OnProjectileReturnedToPool(PoolableGameObject poolable) {
		mBoundProjectiles.Remove(poolable.GetComponent<Projectile>());
		poolable.OnReturnedToPool -= OnProjectileReturnedToPool;
	}

	/// <summary>
	/// Replaces the remaining window with time and adds time to the running total. It also stops
	/// the generic attack and makes both Attackable and Armour invulnerable. The flash is skipped
	/// while the player controls the boss.
	/// </summary>
	public void IncreaseInvulnerableWindow(float time) {
		Attacker.StopAttack(AttackTypes.BossGeneric);
		Attackable.IsInvulnerable = true;
		Armour.Invulnerable = true;

		mRecoveryWindowTime = time;
		mTotalRecoveryTime += time;

		if (!mPlayerControl.enabled) {
			mHitFlash.Duration = time;
			mHitFlash.StartFlash(mHitFlash.DefaultColor);
		}
	}

	/// <summary>
	/// The player's death ends every attack and plays the laugh state.
	/// </summary>
	private void OnPlayerKilled(PlayerKilledEvent killedEvent) {
        StopAll();
		LookAt.SetDefault();
		SetState(States.Laughing);
	}

	/// <summary>
	/// A repeat call with the current non-restarting state does nothing, and null clears the state
	/// without touching the animator. A blendTime of 0 or less falls back to the state's own
	/// BlendTime.
	/// </summary>
	public void SetState(BossState newState, float blendTime = -1) {
    	if ((mCurrentState != null) && (mCurrentState == newState) && !mCurrentState.Restarts) {
    		return;
		}
		
    	if (newState != null) {
			Animator.CrossFadeInFixedTime(newState.AnimatorHash, blendTime > 0 ? blendTime : newState.BlendTime);	
		}
		
    	mCurrentState = newState;
    }

	public void DropHiveMind() {
		StopAll();

		// The model's hive mind is hidden, and the separate pickup object is placed at its spot on
		// the z = 0 plane.
		Transform modelHook = ModelHookLookup.GetModelHookTransform(HiveMindHook);
		modelHook.gameObject.SetActive(false);
		Vector3 dropPosition = modelHook.transform.position;
		dropPosition.z = 0f;
		HiveMind.transform.position = dropPosition;
		HiveMind.gameObject.SetActive(true);
		Rigidbody hiveMindRigidbody = HiveMind.GetComponent<Rigidbody>();
		// Launched upward and away from the boss's side. For example, a local x of 3 gives sign 1,
		// so the velocity change is (-1, 1, 0) times HiveMindDropForce. While the hive mind is
		// away, the boss uses the BossOnlyHiveMind attackable type.
		hiveMindRigidbody.AddForce((-Mathf.Sign(EnemyMain.transform.localPosition.x) * Vector3.right + Vector3.up) * HiveMindDropForce, ForceMode.VelocityChange);
		Attackable.Type = EAttackables.BossOnlyHiveMind;

		SetState(States.HiveMindLost);
	}

	public void PickupHiveMind() {
		// The pickup finishes in Update once the animation flag is set. The generic attack
		// restarts here only if no recovery window is running.
		Health.AddHealth(1);
		
		DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(HiveMindDissapearFX, HiveMind.transform.position, Quaternion.identity);
		SetState(States.HiveMindPickup);

		if (CanAttack) {
			Attacker.StartAttack(AttackTypes.BossGeneric);
		}
	}

	public void SetPlayerControlEnabled(bool enabled) {
		StopAll();
		mPlayerControl.enabled = enabled;
		// The player's throw release is blocked while controlling the boss and allowed again when
		// control ends.
		PlayerTracker.Logic.MyPlayerThrow.ReleaseEnabled = !enabled;
	}

	private void OnPlayerPickeUpItemEvent(PlayerPickedUpItemEvent pickedUpEvent) {
		// Grabbing the hive mind locks its release and puts the boss in HiveMindLost.
		if (pickedUpEvent.PlayerThrow.Item.gameObject == HiveMind) {
			PlayerTracker.Logic.MyPlayerThrow.ReleaseEnabled = false;
			SetState(States.HiveMindLost);
		}

		// Untracking the item means a throwable the player grabs is no longer destroyed by
		// ClearBoundThrowables.
		mBoundThrowables.Remove(pickedUpEvent.PlayerThrow.Item);
	}

	public bool HasHiveMind() {
		// A null state counts as having the hive mind.
		return (mCurrentState != States.HiveMindLost) && (mCurrentState != States.HiveMindPickup);
	}
	
	private void OnDrawGizmos() {
    	// Draws a green sphere during the recovery window and a red one during finishing.
    	if (mRecoveryWindowTime > 0f) {
    		Gizmos.color = mRecoveryFinishing ? new Color(1, 0, 0, .5f) : new Color(0, 1, 0, .5f);
    		Gizmos.DrawSphere(EnemyMain.transform.position, RecoverySafeRadius);
    	}
    }
}
