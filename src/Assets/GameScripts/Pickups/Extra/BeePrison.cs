/*
 * Tracks gem deliveries into a prison. Each UpdateLock call lights its gem, counts LockCounter
 * down from Gems.Length, moves player 0's checkpoint to this prison and posts a delivery sound. At
 * zero, or on the debug unlock event, UnlockPrison starts the cage animation, enables the hive
 * collider, freezes time and enables Update. Update then waits for the animation's end flag to
 * release time and disable itself. Entering the trigger dispatches a reused event object that
 * points back to this prison.
 */
using UnityEngine;

public class BeePrison : MonoBehaviour, IResettable
{
    public ObjectToggle[] Gems;
    public Animator CageReleaseAnimator;
    public CapsuleCollider BeeHiveAttackableCollider;
    public LevelCheckpoint Checkpoint;
    public AK.Wwise.State[] AKGemMusicStates;
    public AK.Wwise.Event AkEventExploreGemDelivered;
    public AK.Wwise.Event AkEventLastExploreGemDelivered;
    public VisualEffects SmokeEffect;

    private static readonly string mBeeCageOpenEndEvent = "BeeCageOpenEnd";
    private static int mAllGemesCollectedAnimID = Animator.StringToHash("AllGemsCollected");

    /// <summary>
    /// This starts at Gems.Length. Only reaching exactly zero unlocks, so further calls keep
    /// counting down without unlocking again.
    /// </summary>
    public int LockCounter { get; set; }
    /// <summary>
    /// This is an index into AKGemMusicStates. This class only reads it, and callers change it
    /// through the setter.
    /// </summary>
    public int MusicStateCounter { get; set; }

    private AnimationEventHandler mAnimationEventHandler;
    private TimeMachineStateID mTimeStateID;
    private ExploreLevelEnterGemDeliveryTrigger mExploreLevelEnterGemDeliveryTrigger = new ExploreLevelEnterGemDeliveryTrigger();

    void Awake()
    {
        mAnimationEventHandler = CageReleaseAnimator.GetComponentWithAssert<AnimationEventHandler>();
        EventDispatcher<ExploreLevelDebugUnlockPrison>.Subscribe(OnExploreLevelDebugUnlockPrison);
        // One event instance is built here and reused for every trigger entry.
        mExploreLevelEnterGemDeliveryTrigger.BeePrison = this;
        LockCounter = Gems.Length;
    }

    void Start()
    {
        // Starting with DoReset keeps Update disabled until the prison unlocks.
        DoReset();
    }

    void OnDestroy()
    {
        EventDispatcher<ExploreLevelDebugUnlockPrison>.Unsubscribe(OnExploreLevelDebugUnlockPrison);
    }

    void Update()
    {
        // The end flag is polled every frame while enabled, and the time freeze from UnlockPrison
        // is held until the flag is seen.
        if (mAnimationEventHandler.IsEndFlagSet(mBeeCageOpenEndEvent))
        {
            DestroyableMonoBehaviourSingleton<TimeMachine>.instance.ResetTime(mTimeStateID);

            this.enabled = false;
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        EventDispatcher<ExploreLevelEnterGemDeliveryTrigger>.Dispatch(mExploreLevelEnterGemDeliveryTrigger);
    }

    public void DoReset()
    {
        // This releases any freeze and stops polling. It does not relight gems or restore
        // LockCounter.
        DestroyableMonoBehaviourSingleton<TimeMachine>.instance.ResetTime(mTimeStateID);
        this.enabled = false;
    }

    public void UpdateLock(int identifier)
    {
        // identifier must be a valid index into Gems.
        Gems[identifier].TurnObjectOn(true);

        LockCounter -= 1;
        if (LockCounter == 0)
        {
            UnlockPrison();
        }

        // set the players checkpoint for when they get killed or enter Exploration Level
        var playerCheckPointTracker = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0).GetComponent<PlayerCheckpointTracker>();
        playerCheckPointTracker.SetCheckpoint(Checkpoint);

        AkEventExploreGemDelivered.Post(this.gameObject);
    }

    public void UpdateGemMusicState()
    {
        // Out-of-range counters are ignored, so extra deliveries leave the last music state in
        // place.
        if (MusicStateCounter < AKGemMusicStates.Length)
        {
            AKGemMusicStates[MusicStateCounter].SetValue();
        }
    }

    private void OnExploreLevelDebugUnlockPrison(ExploreLevelDebugUnlockPrison ev)
    {
        UnlockPrison();
    }

    private void UnlockPrison()
    {
        CageReleaseAnimator.SetBool(mAllGemesCollectedAnimID, true);

        BeeHiveAttackableCollider.enabled = true;

        // Enabling the component starts the Update polling for the end of the cage animation.
        this.enabled = true;

        // The id is kept so Update and DoReset can release this freeze.
        mTimeStateID = DestroyableMonoBehaviourSingleton<TimeMachine>.instance.FreezeTime(TimeStateFlag.None);

        AkEventLastExploreGemDelivered.Post(this.gameObject);
    }
}
