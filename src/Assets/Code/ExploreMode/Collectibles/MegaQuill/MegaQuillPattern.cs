/*
 * A mega quill that, when a pickup collect trigger touches it, spreads its child quill pickups
 * from its own position out to their laid-out positions. It then gives a reward if all of them are
 * collected, or flashes them out if not. InitialiseQuills records each pickup's target once and
 * gathers the pickups at the centre. Activate shows them with collection disabled, and Update
 * drives UpdateSpawnQuills until every quill has arrived, which enables collection and starts the
 * flash delay. The collect-all event and the flash-out event each set an animation trigger, and
 * the first of them wins; Update then watches the animation end flags to despawn.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(QuillieFlash))]
public class MegaQuillPattern : MonoBehaviour, IResettable, IMegaQuillCache, ISpawnableFromBreakableObject
{
    public enum SpawnOrder
    {
        SpawnAll,
        RandomOrder,
        HierarchyOrder
    }

    /// <summary>
    /// Per-quill state: Tween runs from the mega quill to the pickup's laid-out position, and
    /// Progress goes from 0 to 1 along it.
    /// </summary>
    public class Quill
    {
        public QuillPickup QuillPickup;
        public TweenVector3 Tween;
        public float Progress;
    }
    private static readonly int sRewardHash = Animator.StringToHash("reward");
    private static readonly int sNoRewardHash = Animator.StringToHash("noReward");
    private static readonly int sSpawnQuillsHash = Animator.StringToHash("SpawnQuills");
    private static readonly string sRewardEndFlag = "RewardEnd";
    private static readonly string sNoRewardEndFlag = "NoRewardEnd";

    [Tooltip("The order that each quill is spawned")]
    public SpawnOrder QuillSpawnOrder = SpawnOrder.HierarchyOrder;
    [Tooltip("The number of quills to be spawned at once")]
    public int QuillSpawnAmount = 1;
    [Tooltip("The amount of time between each quill spawn")]
    public float SpawnRateSeconds = 0.1f;
    [Tooltip("The amount of time after quills have spawned before they begin to flash (despawn)")]
    public float FlashDelay = 3;
    [Tooltip("The amount of time after quills have spawned before the mega quill is despawned")]
    public float MegaDespawnDelay = 2;
    public Transform QuillPatternTransform;
    public GameObject MegaQuillModel;
    public SpawnReward OnCollectAllReward;
    [Tooltip("Effect played when player approaches the mega quill and starts spawning quills")]
    public GameObject MegaQuillStartSpawningEffect;
    [Tooltip("Effect played on mega quill despawn")]
    public GameObject MegaQuillDespawnEffect;
    [Tooltip("Tween parameters for quill spawn movement")]
    public TweenParams QuillTweenParams;
    public AK.Wwise.Event QuillInBreakableStartAKEvent = new AK.Wwise.Event();
    public AK.Wwise.Event QuillInBreakableBrokenAKEvent = new AK.Wwise.Event();

    public bool HasBeenUsed { get; set; }

    private QuillLayout mQuillLayout;
    private Quill[] mQuills;
    private QuillieFlash mQuillieFlash;
    private Animator mAnimator;
    private AnimationEventHandler mAnimationEventHandler;
    private PickupGroup mPickupGroup;

    // Stuff used to track progress
    private bool mQuillsSpawned;
    /// <summary>
    /// Holds the reciprocal of the tween duration: a duration of 0.5 gives 2, so Progress grows by
    /// twice the unscaled frame time.
    /// </summary>
    private float mTweenDuration;
    private float mSpawnCountdown;
    private int mSpawnedQuillCount;
    private bool mDespawning;
    private bool mSpawningQuills;
    /// <summary>
    /// Set by SpawnFromBreakableObject so that Start does not initialise and reset quills that have
    /// already been activated.
    /// </summary>
    private bool mSpawnedFromBreakable;

    private void Awake()
    {
        mAnimator = this.GetComponentInChildrenWithAssert<Animator>(false);
        mAnimationEventHandler = mAnimator.GetComponentWithAssert<AnimationEventHandler>();
        mPickupGroup = this.GetComponentWithAssert<PickupGroup>();
        mQuillieFlash = this.GetComponentWithAssert<QuillieFlash>();
        mQuillLayout = QuillPatternTransform.GetComponentInChildrenWithAssert<QuillLayout>(false);
        HasBeenUsed = false;
        mSpawnedFromBreakable = false;

        mQuillieFlash.OnFlashOutComplete += OnFlashOutComplete;
        mPickupGroup.OnCollectAllEvent += OnCollectAllQuills;
    }

    void Start()
    {
        // Start runs after SpawnFromBreakableObject has set the flag, so a quill spawned from a
        // breakable keeps the state that Activate gave it.
        if (mSpawnedFromBreakable)
        {
            return;
        }

        InitialiseQuills();
        DoReset();
    }

    private void OnDestroy()
    {
        if (mQuillieFlash)
        {
            mQuillieFlash.OnFlashOutComplete -= OnFlashOutComplete;
            mPickupGroup.OnCollectAllEvent -= OnCollectAllQuills;
        }
    }

    void Update()
    {
        if (mSpawningQuills)
        {
            UpdateSpawnQuills();
        }

        // The two end flags come from the reward and no-reward animations; only the reward branch
        // enables OnCollectAllReward before despawning.
        if (mAnimationEventHandler.IsEndFlagSet(sRewardEndFlag))
        {
            OnCollectAllReward.EnableReward();
            Despawn();
        }
        else if (mAnimationEventHandler.IsEndFlagSet(sNoRewardEndFlag))
        {
            Despawn();
        }
    }

    private void InitialiseQuills()
    {
        // Runs at most once, though both InitSpawnable and Start can call it.
        if (mQuills != null)
        {
            return;
        }

        QuillPickup[] quillPickups = QuillPatternTransform.GetComponentsInChildren<QuillPickup>(true);
        if (QuillSpawnOrder == SpawnOrder.RandomOrder)
        {
            // Spawning goes by array index, so shuffling once here fixes the random order for the
            // life of the object.
            quillPickups.Shuffle();
        }
        mQuills = new Quill[quillPickups.Length];
        for (int i = 0; i < mQuills.Length; i++)
        {
            Quill quill = mQuills[i] = new Quill();
            quill.QuillPickup = quillPickups[i];
            // Each tween's end is the pickup's authored position, captured before the next line
            // moves the pickup onto the mega quill; swapping the two lines would make every tween
            // start and end at the centre.
            quill.Tween = new TweenVector3(transform.position, quill.QuillPickup.transform.position, QuillTweenParams);
            quill.QuillPickup.transform.position = transform.position;
            mQuills[i].QuillPickup.gameObject.SetActive(false);
        }

        mQuillsSpawned = false;
        mTweenDuration = 1 / QuillTweenParams.Duration;
    }

    private void UpdateSpawnQuills()
    {
        // Progress added this frame. Example: a duration of 0.5 and a 0.02 s frame give 0.04, so a
        // quill arrives after 25 frames.
        float progress = Time.unscaledDeltaTime * mTweenDuration;

        // When the countdown helper signals, the next batch of up to QuillSpawnAmount quills is
        // shown. Example: with 10 quills, an amount of 4 and 8 already shown, end is capped at 10.
        if (MoveMath.UnscaledCountdownToZero(ref mSpawnCountdown))
        {
            int end = Mathf.Min(mSpawnedQuillCount + QuillSpawnAmount, mQuills.Length);

            for (int i = mSpawnedQuillCount; i < end; i++)
            {
                SpawnQuill(i);
            }

            mSpawnedQuillCount = end;
            mSpawnCountdown = SpawnRateSeconds;
        }

        // Stays true only if no spawned quill moved this frame; unspawned quills are skipped here,
        // but the count check below still waits for them.
        bool hasReachedTargetPosition = true;
        for (int i = 0; i < mQuills.Length; i++)
        {
            if (i < mSpawnedQuillCount && mQuills[i].Progress < 1f)
            {
                mQuills[i].Progress = Mathf.Min(mQuills[i].Progress + progress, 1);
                mQuills[i].QuillPickup.transform.position = mQuills[i].Tween.EvaluateValue(mQuills[i].Progress);
                hasReachedTargetPosition = false;
            }
        }

        if (mSpawnedQuillCount == mQuills.Length && hasReachedTargetPosition)
        {
            // The flash delay counts from the moment all quills are in place and collectable, not
            // from activation.
            StartCoroutine(WaitFlashDelay());
            for (int i = 0; i < mQuills.Length; i++)
            {
                mQuills[i].QuillPickup.EnableCollect();
            }
            mQuillLayout.ResumeTweeners();
            mAnimator.SetBool(sSpawnQuillsHash, false);
            mSpawningQuills = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        PickupCollectTrigger pickupCollectTrigger = other.GetComponent<PickupCollectTrigger>();
        if (!pickupCollectTrigger)
        {
            return;
        }

        Activate();
    }

    private void Activate()
    {
        // DoReset sets mQuillsSpawned from HasBeenUsed, so a used mega quill cannot be triggered
        // again after a reset.
        if (mQuillsSpawned)
        {
            return;
        }

        mQuillsSpawned = true;
        for (int i = 0; i < mQuills.Length; i++)
        {
            // Quills are put back at the centre with zero progress, because an earlier run may
            // have left them part way along or at their targets.
            mQuills[i].Progress = 0;
            mQuills[i].QuillPickup.transform.position = transform.position;
            mQuills[i].QuillPickup.gameObject.SetActive(true);
            mQuills[i].QuillPickup.DisableCollect();
        }
        QuillPatternTransform.gameObject.SetActive(true);
        mQuillLayout.StopTweeners();
        if (QuillSpawnOrder == SpawnOrder.SpawnAll)
        {
            for (int i = 0; i < mQuills.Length; i++)
            {
                SpawnQuill(i);
            }
            mSpawnedQuillCount = mQuills.Length;
        }
        else
        {
            mSpawnCountdown = SpawnRateSeconds;
            mSpawnedQuillCount = 0;
        }

        if (MegaQuillStartSpawningEffect)
        {
            PoolableGameObject poolable = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(
                                MegaQuillStartSpawningEffect, transform.position, transform.rotation, null);
        }

        mAnimator.SetBool(sSpawnQuillsHash, true);
        HasBeenUsed = true;
        mSpawningQuills = true;
        // DoReset leaves the component disabled, so Update runs only from here until Despawn.
        enabled = true;
    }

    private void SpawnQuill(int index)
    {
        mQuills[index].QuillPickup.gameObject.SetActive(true);
    }

    private void OnFlashOutComplete()
    {
        // mDespawning makes the two outcomes exclusive: whichever of the flash-out or collect-all
        // handlers runs first sets it, and the other then returns.
        if (mDespawning)
        {
            return;
        }

        for (int i = 0; i < mQuills.Length; i++)
        {
            mQuills[i].QuillPickup.Despawn();
        }
        mAnimator.SetTrigger(sNoRewardHash);
        mDespawning = true;
    }

    private void OnCollectAllQuills()
    {
        if (mDespawning)
        {
            return;
        }

        mAnimator.SetTrigger(sRewardHash);
        mDespawning = true;
    }

    private IEnumerator WaitFlashDelay()
    {
        yield return Yielders.Seconds(FlashDelay);
        mQuillieFlash.StartFlashOut();
    }

    private void Despawn()
    {
        MegaQuillModel.SetActive(false);

        if (MegaQuillDespawnEffect)
        {
            PoolableGameObject poolable = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(
                                MegaQuillDespawnEffect, transform.position, transform.rotation, null);
        }

        enabled = false;
    }

    public void DoReset()
    {
        StopAllCoroutines();
        mQuillieFlash.StopAllCoroutines();
        QuillPatternTransform.gameObject.SetActive(false);
        mSpawnCountdown = SpawnRateSeconds;
        mSpawnedQuillCount = 0;
        mQuillsSpawned = HasBeenUsed;
        mDespawning = false;
        mSpawningQuills = false;
        enabled = false;
        if (mAnimator.gameObject.activeInHierarchy)
        {
            mAnimator.SetBool(sSpawnQuillsHash, false);
        }
        MegaQuillModel.SetActive(!HasBeenUsed);
    }

    public bool GetHasBeenUsed()
    {
        return HasBeenUsed;
    }

    public void SetHasBeenUsed(bool hasBeenUsed)
    {
        HasBeenUsed = hasBeenUsed;
    }

    public void InitSpawnable()
    {
        // We run Awake on the MegaQuill so that the quills have a chance to initialise
        gameObject.SetActive(true);
        InitialiseQuills();
        gameObject.SetActive(false);
    }

    public void OnBreakableEnable()
    {
        if (QuillInBreakableStartAKEvent.IsValid())
        {
            QuillInBreakableStartAKEvent.Post(gameObject);
        }
    }

    public void OnBreakableDisable(bool isBroken)
    {
        if (QuillInBreakableBrokenAKEvent.IsValid())
        {
            QuillInBreakableBrokenAKEvent.Post(gameObject);
        }
    }

    /// <summary>
    /// To be called when spawned from a breakable object. Do not re-use when spawning normally.
    /// </summary>
    public void SpawnFromBreakableObject(Vector3 hitPoint)
    {
        gameObject.SetActive(true);
        mSpawnedFromBreakable = true;
        DoReset();
        // Activate loops over mQuills, so InitSpawnable must already have built them; Start, which
        // would otherwise build them, returns early for breakable spawns.
        Activate();
    }
}
