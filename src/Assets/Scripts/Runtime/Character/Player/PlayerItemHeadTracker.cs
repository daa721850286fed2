/*
 * Drives the animator's "LookAngle" float so the player's head turns toward whichever item is
 * currently highlighted. Each frame, Update picks a source: while the player holds an item and a
 * target detector is known, it uses that detector's highlighted target; otherwise it uses the
 * picker's highlighted pickup. SetLookAtTarget clamps that item's angle to the allowed range, or
 * uses zero (straight ahead) when nothing is highlighted. The current angle then eases toward the
 * target, faster while the tongue tween runs, with each frame's step capped. Separately, the
 * weight of animator layer 7 is blended toward 0 or 1. The component starts disabled, and Update
 * needs the animator from PlayerLogicPostStartEvent before it first runs.
 */
using Rewired;
using DG.Tweening;
using UnityEngine;

public class PlayerItemHeadTracker : MonoBehaviour
{
    /// <summary>
    /// Returns the smoothed angle actually sent to the animator, not the target angle.
    /// </summary>
    public float LookAngle { get { return mLookCurrent; } }
    public float MaxLookAngle = 120.0f;
    public float LookSpeed = 5.0f;
    public float TongueActiveLookSpeed = 15.0f;
    /// <summary>
    /// The cap is per frame rather than per second, so how fast the head can turn depends on frame
    /// rate.
    /// </summary>
    public float MaxLookAngleDelta = 5.0f;
    public float LayerWeightBlendSpeed = 5.0f;

    private float mLookTarget;
    private float mLookCurrent;

    private PlayerLogic mPlayerLogic;
    private PlayerThrow mPlayerThrow;
    private PlayerTongue mPlayerTongue;
    private ThrowableTargetDetector mThrowableTargetDetector;
    private Animator mPlayerAnimator;

    private Transform mTrackedItemTransform;

    private ObjectEventDispatcher mObjectEventDispatcher;
    /// <summary>
    /// Hashed once and shared by every instance, so SetFloat avoids a string lookup each frame.
    /// </summary>
    private static readonly int mLookDirectionHash = Animator.StringToHash("LookAngle");
    /// <summary>
    /// Target and current weight of animator layer 7; Update moves the current weight toward the
    /// target.
    /// </summary>
    private float mTargetLookLayerWeight;
    private float mCurrentLookLayerWeight;

    void Awake()
    {
        mPlayerLogic = this.GetComponentWithAssert<PlayerLogic>();
        mPlayerThrow = mPlayerLogic.MyPlayerThrow;
        mPlayerTongue = mPlayerLogic.MyPlayerTongue;
        mObjectEventDispatcher = mPlayerLogic.MyObjectEventDispatcher;

        // Starts looking straight ahead.
        mLookTarget = mLookCurrent = 0.0f;

        EventDispatcher<PlayerLogicPostStartEvent>.Subscribe(OnPlayerLogicPostStartEvent);
        mObjectEventDispatcher.Subscribe<PlayerThrow.ThrowablePickerActivatedEvent>(OnThrowablePickerActivatedEvent);

        // Stays disabled until OnThrowablePickerActivatedEvent decides whether head tracking is
        // used.
        enabled = false;
    }

    private void OnDestroy()
    {
        mObjectEventDispatcher.Unsubscribe<PlayerThrow.ThrowablePickerActivatedEvent>(OnThrowablePickerActivatedEvent);
    }

    private void OnPlayerLogicPostStartEvent(PlayerLogicPostStartEvent ev)
    {
        // Unsubscribes right away, so the animator is fetched only on the first post-start event.
        EventDispatcher<PlayerLogicPostStartEvent>.Unsubscribe(OnPlayerLogicPostStartEvent);

        mPlayerAnimator = mPlayerLogic.MyPlayerXFModels.GetAnimatorCurrent();
        // Seeds both weights from the animator, so no blend happens until EnableLookAnimatorLayer
        // changes the target.
        mTargetLookLayerWeight = mCurrentLookLayerWeight = mPlayerAnimator.GetLayerWeight(7);
    }

    // Update is called once per frame
    void Update()
    {
        // Cleared each frame, so GetTrackedItemTransform is non-null only when this frame found a
        // target.
        mTrackedItemTransform = null;

        if (mTargetLookLayerWeight != mCurrentLookLayerWeight)
        {
            // With LayerWeightBlendSpeed 5 and deltaTime 0.02, the weight moves 0.1 per frame, so
            // a blend from 0 to 1 takes 10 frames.
            mCurrentLookLayerWeight = Mathf.MoveTowards(mCurrentLookLayerWeight, mTargetLookLayerWeight, LayerWeightBlendSpeed * Time.deltaTime);
            mPlayerAnimator.SetLayerWeight(7, mCurrentLookLayerWeight);
        }

        if (mPlayerThrow.Item && mThrowableTargetDetector)
        {
            var highlightedTarget = mThrowableTargetDetector.FindHighlightedItem();
            if (highlightedTarget != null)
            {
                SetLookAtTarget(highlightedTarget.Value.Item.transform, highlightedTarget.Value.AngleFromPlayerForward);
            }
            else
            {
                SetLookAtTarget(null, 0.0f);
            }
        }
        else
        {
            var throwablePickupTargetItem = mPlayerThrow.Picker.FindHighlightedItem();
            if (throwablePickupTargetItem != null)
            {
                SetLookAtTarget(throwablePickupTargetItem.Value.Item.transform, throwablePickupTargetItem.Value.AngleFromPlayerForward);
            }
            else
            {
                SetLookAtTarget(null, 0.0f);
            }
        }

        //interpolate our current look to our target. the lerp speed depends if tongue is in progress or not
        var lookSpeed = mPlayerTongue.IsTongueTweenActive() == false ? LookSpeed : TongueActiveLookSpeed;
        // The Lerp factor is lookSpeed times deltaTime. For example, at current 0, target 90,
        // LookSpeed 5 and deltaTime 0.02, the factor is 0.1, giving 9.
        float target = Mathf.Lerp(mLookCurrent, mLookTarget, lookSpeed * Time.deltaTime);

        //clamp our max delta that we can actually move.
        float delta = target - mLookCurrent;
        // In that example, the step of 9 is clamped to MaxLookAngleDelta 5, so the current angle
        // becomes 5.
        delta = Mathf.Clamp(delta, -MaxLookAngleDelta, MaxLookAngleDelta);
        mLookCurrent += delta;
        mPlayerAnimator.SetFloat(mLookDirectionHash, mLookCurrent);
    }

    private void SetLookAtTarget(Transform target, float angleFromPlayerForward)
    {
        if (target)
        {
            mTrackedItemTransform = target;
            // An angle of 150 with MaxLookAngle 120 becomes 120.
            mLookTarget = Mathf.Clamp(angleFromPlayerForward, -MaxLookAngle, MaxLookAngle);
        }
        else
        {
            mTrackedItemTransform = null;
            // With no target, the head eases back to facing forward.
            mLookTarget = 0.0f;
        }
    }

    public Transform GetTrackedItemTransform()
    {
        return mTrackedItemTransform;
    }

    /// <summary>
    /// Sets only the goal; Update does the blend, so nothing changes while this component is
    /// disabled.
    /// </summary>
    public void EnableLookAnimatorLayer(bool enable)
    {
        mTargetLookLayerWeight = enable ? 1.0f : 0.0f;
    }

    private void OnThrowablePickerActivatedEvent(PlayerThrow.ThrowablePickerActivatedEvent eventParams)
    {
        mThrowableTargetDetector = eventParams.ThrowableTargetDetector;
        // The detector is stored in every case, but Update runs only if the picker's tracker
        // behaviour asks for head tracking.
        enabled = eventParams.ThrowablePicker.ItemTrackerBehaviour.UseHeadTracker;
    }
}
