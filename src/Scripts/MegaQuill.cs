/*
 * Drives a collectible that, when a collider carrying PickupCollectTrigger touches its activation
 * trigger, dashes along a spline while a bezier item enabler releases the path quills behind it.
 * Awake wraps every quill pickup under the enabler in a Quill record and wires events from the
 * pickup group, the path follower, the enabler and the flash components. DoReset parks the runner
 * at its start, StartRunner launches it, and Update polls animation end flags to spawn the reward
 * and despawn. A reward comes when every path quill is collected, when the last quill is released,
 * or when the mega quill itself is touched after the run, depending on two flags. Otherwise a
 * flash-out removes the quills and the run ends with no reward; mDespawning makes whichever ending
 * starts first final.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

[RequireComponent(typeof(PathFollowerAgent))]
public class MegaQuillRunner : MonoBehaviour,
    ITriggerEventReceiver<MegaQuillRunnerActivateTriggerEventSender, MegaQuillRunner>,
    ITriggerEventReceiver<MegaQuillRunnerCollectTriggerEventSender, MegaQuillRunner>,
    IResettable, IMegaQuillCache, ISpawnableFromBreakableObject {

    /// <summary>
    /// Per-quill record built in Awake. QuillIndex is the quill's slot in mPathQuills, and the
    /// runner uses the bezier enabler's item indices directly as slots, so the enabler's item order
    /// and the child order found in Awake must agree.
    /// </summary>
    private class Quill {
        public Rigidbody Rigidbody;
        public Collider CollectTrigger;
        public QuillPickup QuillPickup;
        public QuillieFlash QuillFlash;
        public bool RegisteredToPreventSpawn;
        public readonly int QuillIndex;
        private Action<int> mOnFlashOutComplete;

    public Quill(QuillPickup quill, int quillIndex) {
        QuillPickup = quill;
        Rigidbody = quill.Dynamic.GetComponentWithAssert<Rigidbody>();
        var collectTrigger = quill.Dynamic.GetComponentInChildrenWithAssert<BasePickupCollectTriggerEventSender>(true);
        CollectTrigger = collectTrigger.Collider;
        RegisteredToPreventSpawn = false;
        QuillIndex = quillIndex;
    }

    ~Quill() {
        if (QuillFlash) {
            QuillFlash.OnFlashOutComplete -= FlashOutComplete;
        }
    }

    /// <summary>
    /// Only called when QuillsFlashIndividually is set. It adds a separate QuillieFlash to this
    /// quill with the shared flash's settings, so each quill can flash out on its own, and it
    /// stores the callback that FlashOutComplete passes this quill's index to.
    /// </summary>
    public void CreateQuillFlash(QuillieFlash baseQuillFlash, Action<int> onFlashOutComplete) {
        QuillFlash = QuillPickup.gameObject.AddComponent<QuillieFlash>();
        QuillFlash.CopyFlashSettings(baseQuillFlash);
        QuillFlash.OnFlashOutComplete += FlashOutComplete;
        mOnFlashOutComplete = onFlashOutComplete;
    }

    public void FlashOutComplete() {
        mOnFlashOutComplete.Invoke(QuillIndex);
    }
}

public SplinePath Path;
	public BezierDistributedItemEnabler BezierDistributedItemEnabler;
	[Tooltip("The quill index to start playing the dropping quills anim (Can be negative to start earlier!)")]
	public int StartDroppingQuillsAnimIndex;
	public QuillieFlash QuillieFlash;
	public GameObject MegaQuillDespawnEffect;

	public MegaQuillRunnerActivateTriggerEventSender ActivateTrigger;
	public GameObject QuillPrefab;
	public PickupGroup QuillPickupGroup;
	public GameObject MegaQuillVisual;
	public DevBool DebugCollectTime;
	[Range(0, 1f)]
	public float PreMovementCompleteProgress;

	public AK.Wwise.Event OnMovementFinishAKEvent = new AK.Wwise.Event();
	public AK.Wwise.Event OnPreMovementCompleteAKEvent = new AK.Wwise.Event();
	public AK.Wwise.Event QuillInBreakableStartAKEvent = new AK.Wwise.Event();
	public AK.Wwise.Event QuillInBreakableBrokenAKEvent = new AK.Wwise.Event();

	public float IntroDashDuration = 0.5f;
    [Tooltip("Should path quills be effected by gravity after spawning")]
    public bool QuillsUseGravity;
    public float GravityQuillImpulseRangeX;
    public float GravityQuillImpulseY;
    [Tooltip("Should path quills each begin flashing individually after spawning")]
    public bool QuillsFlashIndividually;
		public bool QuillsUsePhysics = true;
		[Tooltip("An optional alternative reward to be spawned after collecting all path quill")]
		[FormerlySerializedAs("CollectAllReward")]
	public SpawnReward Reward;
	/// <summary>
	/// These two flags choose the reward mode. With neither set, Awake falls back to rewarding the
	/// collection of every path quill through the pickup group.
	/// </summary>
	public bool GiveRewardOnAllQuillsSpawned;
	public bool GiveRewardOnMegaQuillCollected;

	private static readonly int sDashHash = Animator.StringToHash("dash");
	private static readonly int sTriggerDashHash = Animator.StringToHash("triggerDash");
	private static readonly int sRewardHash = Animator.StringToHash("reward");
	private static readonly int sNoRewardHash = Animator.StringToHash("noReward");
	private static readonly int sDroppingQuillsHash = Animator.StringToHash("DroppingQuills");

	/// <summary>
	/// Names of the end flags that Update polls through AnimationEventHandler while despawning.
	/// </summary>
	private static readonly string sRewardEndFlag = "RewardEnd";
	private static readonly string sSpawnRewardFlag = "SpawnReward";
	private static readonly string sNoRewardEndFlag = "NoRewardEnd";


	private float mDebugCollectTotalTime;
	private float mPreviousProgress;
	private PathFollowerAgent mPathFollowerAgent;
	private Vector3 mStartPos;
	private Quill[] mPathQuills;
	private Animator mAnimator;
	private AnimationEventHandler mAnimationEventHandler;
	private bool mDespawning;
	private bool mRewardSpawned;
	private float mIntroDashCountdown;
	private bool mGiveRewardOnAllQuillsCollected;
	private MegaQuillRunnerCollectTriggerEventSender mCollectTrigger;
	private BezierDistributor mBezierDistributor;
	private bool mStartedDroppingQuills;
	private float mStartDroppingQuillsProgress;
	/// <summary>
	/// Set by SpawnFromBreakableObject so that Start does not reset a runner that has already been
	/// launched.
	/// </summary>
	private bool mSpawnedFromBreakable;
	public bool HasBeenUsed { get; set; }

	private void Awake() {
		mPathFollowerAgent = this.GetComponentWithAssert<PathFollowerAgent>();
		mAnimator = this.GetComponentInChildrenWithAssert<Animator>();
		mAnimationEventHandler = mAnimator.GetComponentWithAssert<AnimationEventHandler>();
		mBezierDistributor = BezierDistributedItemEnabler.GetComponentWithAssert<BezierDistributor>();
        mGiveRewardOnAllQuillsCollected = (!GiveRewardOnAllQuillsSpawned && !GiveRewardOnMegaQuillCollected);
	    // In the other modes mCollectTrigger stays null, and DoReset checks for that before
	    // touching it.
	    if (GiveRewardOnMegaQuillCollected) {
	        mCollectTrigger = this.GetComponentInChildrenWithAssert<MegaQuillRunnerCollectTriggerEventSender>();
	    }

	    // Inactive quills are included. Each quill is registered to prevent its own spawn and
	    // hooked to the magnet callback, so a quill attracted by a magnet is detached from the
	    // path.
	    var quills = BezierDistributedItemEnabler.GetComponentsInChildrenWithAssert<QuillPickup>(true);
		mPathQuills = new Quill[quills.Length];
		for (var i = 0; i < mPathQuills.Length; i++) {
		    mPathQuills[i] = new Quill(quills[i], i);
		    mPathQuills[i].QuillPickup.RegisterPreventSpawn();
		    mPathQuills[i].QuillPickup.OnAttractedByMagnetCallback += OnQuillAttractedByMagnet;
		    if (QuillsFlashIndividually) {
                mPathQuills[i].CreateQuillFlash(QuillieFlash, OnIndividualFlashOutComplete);
		    }
		}

		Path.Movement = SplinePath.MovementType.Linear;
		mStartPos = transform.position;
		HasBeenUsed = false;
		mSpawnedFromBreakable = false;

        // With a shared flash, one flash-out ends all the quills at once. With individual flashes,
        // each quill's own callback was already wired in the loop above.
        if (!QuillsFlashIndividually) {
            QuillieFlash.OnFlashOutComplete += OnFlashOutComplete;
        }
		// Collection events are only needed in the mode that rewards collecting every quill.
		if (mGiveRewardOnAllQuillsCollected) {
			QuillPickupGroup.OnPickupCollectedEvent += OnPathQuillCollected;
			QuillPickupGroup.OnCollectAllEvent += OnCollectAllQuills;
		}
		mPathFollowerAgent.PathFollower.OnMovementFinish += OnMovementFinish;
        BezierDistributedItemEnabler.OnDistributedItemActiveToggled += OnDistributedItemActiveToggled;
	}

	private void Start() {
		// SpawnFromBreakableObject has already reset and launched the runner before Start runs.
		// Resetting here would move it back to its start position, disable the agent and hide the
		// used runner.
		if (mSpawnedFromBreakable) {
			return;
		}

		DoReset();
    }

	private void OnDestroy() {
	    for (int i = 0; i < mPathQuills.Length; i++) {
		    mPathQuills[i].QuillPickup.OnAttractedByMagnetCallback -= OnQuillAttractedByMagnet;
	    }

        if (!QuillsFlashIndividually) {
            QuillieFlash.OnFlashOutComplete -= OnFlashOutComplete;
        }
        if (mGiveRewardOnAllQuillsCollected) {
			QuillPickupGroup.OnPickupCollectedEvent -= OnPathQuillCollected;
			QuillPickupGroup.OnCollectAllEvent -= OnCollectAllQuills;
		}
		mPathFollowerAgent.PathFollower.OnMovementFinish -= OnMovementFinish;
        BezierDistributedItemEnabler.OnDistributedItemActiveToggled -= OnDistributedItemActiveToggled;
	}

	private void Update() {
		if (mDespawning) {
			// SpawnReward guards against running twice, so a reward already spawned at the
			// SpawnReward flag is not spawned again when RewardEnd arrives.
			if (mAnimationEventHandler.IsEndFlagSet(sSpawnRewardFlag)) {
				SpawnReward();
			}

            if (mAnimationEventHandler.IsEndFlagSet(sRewardEndFlag)) {
				SpawnReward();
				Despawn(false);
            }

            // The no-reward ending is the only one that asks for the pooled despawn effect.
            if (mAnimationEventHandler.IsEndFlagSet(sNoRewardEndFlag)) {
				Despawn(true);
            }
		}

		// Clears the dash bool once the countdown set to IntroDashDuration in StartRunner reports
		// that it has reached zero.
		if (MoveMath.CountdownToZero(ref mIntroDashCountdown)) {
			mAnimator.SetBool(sDashHash, false);
		}

		var currentProgress = mPathFollowerAgent.PathFollower.CurrentProgress;
		// This fires once per run, because mStartedDroppingQuills is cleared only in DoReset.
		if (!mStartedDroppingQuills && currentProgress >= mStartDroppingQuillsProgress) {
			mStartedDroppingQuills = true;
			mAnimator.SetBool(sDroppingQuillsHash, true);
		}
		// This fires only on the frame that progress crosses the threshold. For example, with a
		// threshold of 0.8, a previous progress of 0.78 and a current progress of 0.81, the event
		// posts once; on the next frame the previous progress is 0.81, so it does not post again.
		// Because the previous progress restarts at 0, a threshold of 0 never fires.
		if (PreMovementCompleteProgress <= currentProgress && PreMovementCompleteProgress > mPreviousProgress) {
			if (OnPreMovementCompleteAKEvent.IsValid()) {
				OnPreMovementCompleteAKEvent.Post(MegaQuillVisual);
			}
		}

		if (DebugCollectTime) {
			mDebugCollectTotalTime += Time.deltaTime;
		}

		mPreviousProgress = currentProgress;
	}

	/// <summary>
	/// Returns the runner to its idle state at its start position with the activate trigger armed.
	/// It ends by deactivating the object once it has been used and by disabling Update, so only
	/// StartRunner brings it back.
	/// </summary>
	public void DoReset() {
		StopAllCoroutines();
        QuillieFlash.StopAllCoroutines();
		ActivateTrigger.Collider.enabled = true;
		MegaQuillVisual.SetActive(true);
		mPathFollowerAgent.enabled = false;
		transform.position = mStartPos;
		mDespawning = false;
		mRewardSpawned = false;

		if (mCollectTrigger) {
			mCollectTrigger.Collider.enabled = false;
		}

		// Only the RegisteredToPreventSpawn flags are set here; the pickups' own
		// RegisterPreventSpawn is called once, in Awake.
		for (int i = 0; i < mPathQuills.Length; i++) {
			if (!mPathQuills[i].RegisteredToPreventSpawn) {
				mPathQuills[i].RegisteredToPreventSpawn = true;
			}
		}

		// Animator parameters are only set while the animator's object is active in the hierarchy.
		if (mAnimator.gameObject.activeInHierarchy) {
			mAnimator.SetBool(sDashHash, false);
			mAnimator.SetBool(sDroppingQuillsHash, false);
		}

		mStartedDroppingQuills = false;
		mStartDroppingQuillsProgress = 0;
		mPreviousProgress = 0;
		
		gameObject.SetActive(!HasBeenUsed);
		enabled = false;
	}


	/// <summary>
	/// Only a collider carrying PickupCollectTrigger starts the run; other colliders are ignored.
	/// </summary>
	public void OnTriggerEnterEvent(Collider collider, MegaQuillRunnerActivateTriggerEventSender sender) {
		var pickupCollectTrigger = collider.GetComponent<PickupCollectTrigger>();
		if (!pickupCollectTrigger) {
			return;
		}

		StartRunner();
	}

	public void OnTriggerExitEvent(Collider collider, MegaQuillRunnerActivateTriggerEventSender sender) {
	}

	/// <summary>
	/// This trigger is armed only after the run ends in the mega-quill mode. Disabling it at once
	/// stops further enter events from it.
	/// </summary>
	public void OnTriggerEnterEvent(Collider collider, MegaQuillRunnerCollectTriggerEventSender sender) {
		var pickupCollectTrigger = collider.GetComponent<PickupCollectTrigger>();
		if (!pickupCollectTrigger) {
			return;
		}

		if (GiveRewardOnMegaQuillCollected) {
			mCollectTrigger.Collider.enabled = false;
			StartSpawnReward();
		}
	}

	public void OnTriggerExitEvent(Collider collider, MegaQuillRunnerCollectTriggerEventSender sender) {
	}

	/// <summary>
	/// Points the agent at Path and restarts its follower from the agent's configured progress and
	/// direction. It converts StartDroppingQuillsAnimIndex into the progress threshold that Update
	/// checks. It also starts the dash animation and its countdown, disarms the activate trigger,
	/// marks the runner as used and enables Update.
	/// </summary>
	private void StartRunner() {
		for (int i = 0; i < mPathQuills.Length; i++) {
			if (mPathQuills[i].RegisteredToPreventSpawn) {
				mPathQuills[i].RegisteredToPreventSpawn = false;
			}
		}

		mPathFollowerAgent.Params.Path = Path;
		mPathFollowerAgent.enabled = true;
		mPathFollowerAgent.DoReset();
		mPathFollowerAgent.PathFollower.Start(mPathFollowerAgent.Params.Progress,
				mPathFollowerAgent.Params.Direction);
		mStartDroppingQuillsProgress = mBezierDistributor.GetItemPathProgress(StartDroppingQuillsAnimIndex);
		mAnimator.SetTrigger(sTriggerDashHash);
		mAnimator.SetBool(sDashHash, true);
		mIntroDashCountdown = IntroDashDuration;

		if (DebugCollectTime) {
			mDebugCollectTotalTime = 0;
		}

		ActivateTrigger.Collider.enabled = false;
		HasBeenUsed = true;
		enabled = true;
	}

	/// <summary>
	/// At the end of the path, this arms the collect trigger in the mega-quill mode and starts the
	/// shared flash-out. With a shared flash, that flash-out completes in OnFlashOutComplete.
	/// </summary>
	private void OnMovementFinish() {
		if (GiveRewardOnMegaQuillCollected) {
			mCollectTrigger.Collider.enabled = true;
		}
		if (OnMovementFinishAKEvent.IsValid()) {
			OnMovementFinishAKEvent.Post(MegaQuillVisual);
		}

        QuillieFlash.StartFlashOut();
		mPathFollowerAgent.enabled = false;
	}

	/// <summary>
	/// Later reward or no-reward requests return early here until DoReset clears mDespawning.
	/// </summary>
	private void StartSpawnReward() {
		if (mDespawning) {
			return;
		}

		mDespawning = true;
		mAnimator.SetTrigger(sRewardHash);
	}

	private void StartDespawnNoReward() {
		if (mDespawning) {
			return;
		}

		mDespawning = true;
		mAnimator.SetTrigger(sNoRewardHash);
	}

	/// <summary>
	/// Hides the visual and stops Update. When the effect flag and a prefab are both set, it takes
	/// a despawn effect from the pooler at the runner's position and rotation.
	/// </summary>
	private void Despawn(bool playDespawnEffect) {
		MegaQuillVisual.SetActive(false);

		if (playDespawnEffect && MegaQuillDespawnEffect) {
			var despawnEffect = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(MegaQuillDespawnEffect,
				transform.position, transform.rotation);
		}

		enabled = false;
	}

	/// <summary>
	/// Reports whether the GameObject of every path quill is inactive, optionally skipping one
	/// quill. An empty quill array yields true.
	/// </summary>
	private bool AreAllPathQuillsDespawned(QuillPickup quillToExclude = null) {
		var excludingQuill = quillToExclude != null;
		for (int i = 0; i < mPathQuills.Length; i++) {
			if (excludingQuill && mPathQuills[i].QuillPickup == quillToExclude) {
				continue;
			}

			if (mPathQuills[i].QuillPickup.gameObject.activeSelf) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// In the all-spawned mode, the last release starts the reward ending, so flash-outs here only
	/// remove quills. In the other modes, the no-reward ending starts once the enabler has finished
	/// and no quill is still active.
	/// </summary>
	private void OnIndividualFlashOutComplete(int quillIndex) {
	    mPathQuills[quillIndex].QuillPickup.Despawn();
        BezierDistributedItemEnabler.SetActiveIndex(quillIndex, false);
	    if (GiveRewardOnAllQuillsSpawned) {
	        return;
	    }

		if (BezierDistributedItemEnabler.FinishedEnabling && AreAllPathQuillsDespawned()) {
			StartDespawnNoReward();
		}
    }

	/// <summary>
	/// Despawns every quill and deactivates all the enabler's items, then requests the no-reward
	/// ending. That request is ignored if a reward ending has already begun.
	/// </summary>
	private void OnFlashOutComplete() {
		for (int i = 0; i < mPathQuills.Length; i++) {
			mPathQuills[i].QuillPickup.Despawn();
		}
        BezierDistributedItemEnabler.SetActiveAll(false);

		StartDespawnNoReward();
    }

	/// <summary>
	/// The collected quill is left out of the check, so it is not counted whatever its active state
	/// when the event fires. PickupGroup raises this event after its collect-all handling, so on
	/// the last pickup OnCollectAllQuills has already set mDespawning and this no-reward request
	/// returns early.
	/// </summary>
	private void OnPathQuillCollected(BasePickup quill) {
		if (BezierDistributedItemEnabler.FinishedEnabling && AreAllPathQuillsDespawned(quill as QuillPickup)) {
			StartDespawnNoReward();
		}
	}
    
	/// <summary>
	/// Stops the runner mid-path if it is still moving, then starts the reward ending.
	/// </summary>
	private void OnCollectAllQuills() {
		if (mPathFollowerAgent.PathFollower.IsRunning) {
			mPathFollowerAgent.PathFollower.Stop();
		}

		StartSpawnReward();
	}
    
	/// <summary>
	/// Runs for each item toggle that the enabler reports. The toggled quill can start its own
	/// flash-out, gain physics, and get gravity with a kick. For example, with
	/// GravityQuillImpulseRangeX at 2 and GravityQuillImpulseY at 5, the velocity change is (x, 5,
	/// 0) with x picked in [-2, 2], applied regardless of mass.
	/// </summary>
	private void OnDistributedItemActiveToggled(Transform quill, int quillIndex) {
	    if (QuillsFlashIndividually) {
	        mPathQuills[quillIndex].QuillFlash.StartFlashOut();
	    }
        if (QuillsUsePhysics) {
            mPathQuills[quillIndex].QuillPickup.EnablePhysics();
        }
        if (QuillsUseGravity) {
            mPathQuills[quillIndex].QuillPickup.EnableGravity(true);
            var gravityYImpulse = new Vector3(UnityEngine.Random.Range(-GravityQuillImpulseRangeX, GravityQuillImpulseRangeX),
                GravityQuillImpulseY);
	        mPathQuills[quillIndex].Rigidbody.AddForce(gravityYImpulse, ForceMode.VelocityChange);
        }

	    // In the all-spawned mode, the item at the last index starts the reward ending and stops
	    // the dropping-quills animation.
	    if (GiveRewardOnAllQuillsSpawned && mPathQuills.Length - 1 == quillIndex) {
	        StartSpawnReward();
            mAnimator.SetBool(sDroppingQuillsHash, false);
        }
	}

	private void OnQuillAttractedByMagnet(BasePickup quillPickup) {
		var quillIndex = FindQuillIndex(quillPickup);
		BezierDistributedItemEnabler.DetachItemFromPath(quillIndex);
	}

	/// <summary>
	/// Linear search by reference that returns -1 when the pickup is not one of the path quills.
	/// </summary>
	private int FindQuillIndex(BasePickup quillPickup) {
		for (int i = 0; i < mPathQuills.Length; i++) {
			if (mPathQuills[i].QuillPickup == quillPickup) {
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Runs at most once between resets. With no Reward set, it still marks the reward as spawned.
	/// </summary>
	private void SpawnReward() {
		if (mRewardSpawned) {
			return;
		}

		if (Reward) {
			Reward.EnableReward(transform.position);
		}

		mRewardSpawned = true;
	}

	public bool GetHasBeenUsed() {
		return HasBeenUsed;
	}

	public void SetHasBeenUsed(bool hasBeenUsed) {
		HasBeenUsed = hasBeenUsed;
	}

	/// <summary>
	/// Activating and then deactivating the object at once makes Unity run Awake, so the wiring is
	/// in place while the object stays hidden.
	/// </summary>
	public void InitSpawnable() {
		gameObject.SetActive(true);
		gameObject.SetActive(false);
	}

    public void OnBreakableEnable() {
        if (QuillInBreakableStartAKEvent.IsValid()) {
			QuillInBreakableStartAKEvent.Post(gameObject);
		}
    }

    public void OnBreakableDisable(bool isBroken) {
        if (QuillInBreakableBrokenAKEvent.IsValid()) {
			QuillInBreakableBrokenAKEvent.Post(gameObject);
		}
    }

    /// <summary>
    /// Launches the runner straight away. The flag is set before DoReset so that Start, when it
    /// runs later, does not undo this launch.
    /// </summary>
    public void SpawnFromBreakableObject(Vector3 hitPoint) {
		gameObject.SetActive(true);

		mSpawnedFromBreakable = true;
		DoReset();
		StartRunner();
	}
}
