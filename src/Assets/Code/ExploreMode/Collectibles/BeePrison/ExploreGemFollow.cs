/*
 * A collected gem that follows the collector until a delivery trigger event names a bee prison,
 * then flies itself into that prison's slot. On enable it announces itself with a GemCollected
 * event and subscribes to the delivery trigger. The delivery handler leaves the follow list,
 * freezes time through the TimeMachine and restarts a tween. Update then moves, turns and shrinks
 * the gem each frame using unscaled time. When the tween ends, the freeze is released, the prison
 * lock is updated for this gem's Identifier and the gem deactivates.
 */
using UnityEngine;

public class ExploreGemFollow : CollectibleFollow, IResettable
{
    public TweenParams GemDeliveryTweenParams;

    private BeePrison mBeePrison = null;
    private SimpleRotate mSimpleRotate = null;
    private TweenFloat mGemDeliveryTween = null;
    private Vector3 mTweenStartingPosition;
    private Vector3 mTweenStartingScale;
    private Quaternion mTweenStartingRotation;
    private TimeMachineStateID mTimeStateID;
    private GemCollected mGemCollected;
    private bool mTweening = false;

    /// <summary>
    /// Fraction of the starting scale that the gem reaches in the slot; a starting scale of 1 ends
    /// at 0.85.
    /// </summary>
    private static float mPrisonGemSlotScale = 0.85f;

    private void Awake()
    {
        mSimpleRotate = this.GetComponentWithAssert<SimpleRotate>();
        mTweenStartingScale = transform.localScale; // Collectible gets scaled down in a collector
        mGemDeliveryTween = new TweenFloat(0, 1, GemDeliveryTweenParams);
        mGemCollected = new GemCollected();
    }

    private void Update()
    {
        if (mTweening)
        {
            // Unscaled delta is used so the tween keeps advancing while the freeze requested in
            // the delivery handler is in place.
            float t = mGemDeliveryTween.TweenValue(Time.unscaledDeltaTime);
            transform.position = Vector3.Lerp(mTweenStartingPosition, mBeePrison.Gems[Identifier].transform.position, t);
            transform.rotation = Quaternion.Slerp(mTweenStartingRotation, mBeePrison.Gems[Identifier].transform.rotation, t);    // Lerp rotation to slot position (prisonHolder)
            transform.localScale = Vector3.Lerp(mTweenStartingScale, mTweenStartingScale * mPrisonGemSlotScale, t);    // Lerp scale to slot scale (prisonHoldermodel)
            if (!mGemDeliveryTween.IsTweening())
            {
                DestroyableMonoBehaviourSingleton<TimeMachine>.instance.ResetTime(mTimeStateID);
                mBeePrison.UpdateLock(Identifier);
                mTweening = false;
                gameObject.SetActive(false);
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // While paused, no GemCollected event is dispatched and no subscription is made; OnDisable
        // skips unsubscribing under the same check, which keeps the two calls paired.
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        mSimpleRotate.enabled = true;
        mGemCollected.GemId = Identifier;
        EventDispatcher<GemCollected>.Dispatch(mGemCollected);
        EventDispatcher<ExploreLevelEnterGemDeliveryTrigger>.Subscribe(OnExploreLevelEnterGemDeliveryTrigger);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        EventDispatcher<ExploreLevelEnterGemDeliveryTrigger>.Unsubscribe(OnExploreLevelEnterGemDeliveryTrigger);
    }

    private void OnDestroy()
    {
        // Unsubscribes again here so the handler is removed even if the object is destroyed while
        // paused, when OnDisable skipped it.
        EventDispatcher<ExploreLevelEnterGemDeliveryTrigger>.Unsubscribe(OnExploreLevelEnterGemDeliveryTrigger);
    }

    public void DoReset()
    {
        DestroyableMonoBehaviourSingleton<TimeMachine>.instance.ResetTime(mTimeStateID);
    }

    private void OnExploreLevelEnterGemDeliveryTrigger(ExploreLevelEnterGemDeliveryTrigger ev)
    {
        if (CollectorFollowList != null)
        {
            CollectorFollowList.RemoveFromList(transform);
        }

        mBeePrison = ev.BeePrison;
        mSimpleRotate.enabled = false;
        mTweening = true;
        mGemDeliveryTween.RestartTween();
        mTweenStartingPosition = transform.position;
        mTweenStartingRotation = transform.rotation;
        mBeePrison.MusicStateCounter += 1;
        mBeePrison.UpdateGemMusicState();
        // Any freeze this gem already holds is released before a new one is taken, so a repeated
        // trigger does not leave an older frozen state behind.
        DestroyableMonoBehaviourSingleton<TimeMachine>.instance.ResetTime(mTimeStateID);
        mTimeStateID = DestroyableMonoBehaviourSingleton<TimeMachine>.instance.FreezeTime(TimeStateFlag.None);
    }
}
