/*
 * Runs the player's tongue pickup as a state machine. StartTonguePickup picks the entry state.
 * UpdateTonguePickup is called from outside on each tick: it advances a 0 to 1 tween, multiplies
 * it by a target length, shortens the result against walls, looks for a highlighted throwable to
 * grab and runs the update for the current state. Every transition goes through SetTongueState,
 * which runs the old state's exit handler, stops the tween, then runs the new state's enter
 * handler. Exits from animator states on the eat overlay layer, PlayerThrow events and a timeout
 * also move the state along. The animator is only fetched on PlayerLogicPostStartEvent, so every
 * method that touches it depends on that event having fired.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// DoReset from IResettable returns the tongue to Default mode and the None state and clears the
/// external and regrab blocks.
/// </summary>
public class PlayerTongue : MonoBehaviour, IResettable
{
    // Inspector References.
    public GameObject TongueVisual;
    /// <summary>
    /// The parent of this joint and its local position at Awake define the tongue's rest point.
    /// While a pickup is active, LateUpdate rewrites its local position.
    /// </summary>
    public Transform TongueJoint;
    /// <summary>
    /// Rotated 180 degrees about Y while in ReverseDirection mode, so the item picker faces
    /// backwards.
    /// </summary>
    public GameObject ThrowablePickerHolder;

    // Audio.
    public AK.Wwise.Event TongueOutAKEvent;
    public AK.Wwise.Event TongueReturnAKEvent;

    // Rumble.
    public RumbleData AttachToTongueRumble;

    // Wall Collision.
    public LayerMask WallLayerMask;

    // Timeout.
    public float TimeoutDuration = 4;

    // Tongue Config.
    public TongueParams TongueParams2D;
    /// <summary>
    /// OnPlayerSetControlDimensionsEvent picks between the 2D and 3D sets and stores the choice in
    /// mTongueParams.
    /// </summary>
    public TongueParams TongueParams3D;
    public TongueParams TongueParams2DFastReturn;

    /// <summary>
    /// Read through CurrentTongueParams, except in ItemCandidateIsBehindWall, which uses this
    /// field's TongueLength directly.
    /// </summary>
    [NonSerialized]
    private TongueParams mTongueParams; // Modified by the PlayerControlDimensions when controls change, don't access this if you want the override params.
    /// <summary>
    /// When not null, this takes precedence over mTongueParams in CurrentTongueParams. Setting it
    /// back to null returns to the dimension-based params.
    /// </summary>
    [NonSerialized]
    private TongueParams mOverrideTongueParams;

    // Tongue Animation.
    private TweenFloat mTweenTongue = new TweenFloat();

    // Tongue State.
    private TongueState mTongueState = TongueState.None;
    /// <summary>
    /// Changed only through SetTongueMode, so the picker holder rotation always matches the stored
    /// mode.
    /// </summary>
    private TongueMode mTongueMode = TongueMode.Default;
    private Transform mTongueParent;
    /// <summary>
    /// The joint's rest local position. It is the origin for TongueStartPosition and the position
    /// the tongue snaps back to when retracted or reset.
    /// </summary>
    private Vector3 mTongueStartOffset;
    /// <summary>
    /// The length in world units that a tween value of 1 maps to. It is re-aimed at an item when
    /// one is found and cut down to the wall distance when the tongue touches a wall.
    /// </summary>
    private float mTargetTongueLength;
    /// <summary>
    /// The joint's lossy scale, cached so that the world-sized offset in mTonguePositon can be
    /// divided back into the joint's local space.
    /// </summary>
    private Vector3 mLastTongueScale;
    /// <summary>
    /// The item the tongue is heading for. It is cleared on pickup, when the item is deactivated,
    /// when the item is out of reach, and on None or interrupt.
    /// </summary>
    private PlayerSightItemTracker<ThrowablePickup>.TrackedItem? mTargetGrabItem;
    /// <summary>
    /// The tween fraction at which the tip reaches the item, before the extra grab stretch. For
    /// example, a target of 1.5 with a stretch of 0.5 gives (1.5 - 0.5) / 1.5 ≈ 0.667.
    /// </summary>
    private float mTongueTweenGrabProgress;
    /// <summary>
    /// The TongueOutEnd hold countdown, in seconds.
    /// </summary>
    private float mTongueOutEndCurrent;
    /// <summary>
    /// The tween value frozen when TongueOutEnd starts. The held tongue stays at this fraction of
    /// the wall-adjusted target.
    /// </summary>
    private float mTongueOutEndProgress;

    // Dependencies.
    private PlayerLogic mPlayerLogic;
    private PlayerThrow mPlayerThrow;
    private ObjectEventDispatcher mObjectEventDispatcher;
    private AnimationEventHandler mAnimationEventHandler;

    // Player Animation.
    private Animator mPlayerAnimator;
    /// <summary>
    /// Assigned in OnPlayerLogicPostStartEvent. It sets the eat overlay clip speed so the clip
    /// lines up with the tween duration.
    /// </summary>
    private PlayerAnimationHashItem mEatOverlaySpeedMultiplierParameter;
    /// <summary>
    /// The matching speed parameter for the jaw override layer, assigned alongside the overlay one.
    /// </summary>
    private PlayerAnimationHashItem mEatJawOverrideSpeedMultiplierParameter;
    /// <summary>
    /// Animator state exit events from any other layer are ignored by OnAnimatorStateExitEvent.
    /// </summary>
    private const int mEatOverlayLayerIndex = 5;
    /// <summary>
    /// Moved gradually toward 0 or 1 each tick, but snapped to the end value on state changes,
    /// pickups and interrupts.
    /// </summary>
    private float mEatAdditiveItemBlendCurrent;

    // Joint. Cached to work around the required jiggle of the bone afterwards.
    private Vector3 mTonguePositon;

    // Wall Check.
    private float mWallAdjustedTargetTongueLength;
    /// <summary>
    /// The current tongue length after wall clipping. UpdateTonguePickup turns it into the position
    /// along local forward.
    /// </summary>
    private float mWallAdjustedTongueLength;
    /// <summary>
    /// Only this many hits are collected per wall check. Any further hits along the ray are not
    /// seen.
    /// </summary>
    private const int mWallCheckMaxHits = 3;
    private RaycastHit[] mWallCheckHits = new RaycastHit[mWallCheckMaxHits];

    // Events.
    private PlayerTongueStartTonguePickupEvent mPlayerTongueStartTonguePickupEvent = new PlayerTongueStartTonguePickupEvent();
    /// <summary>
    /// Built once in Awake, so that subscribe and unsubscribe pass the same delegate instance.
    /// </summary>
    private EventDispatcher<AnimatorStateExitEvent>.EventCallback mOnAnimatorStateExitEvent;
    /// <summary>
    /// Keeps the animator exit subscription from being added twice or removed when absent. The
    /// throw handlers also read it to detect the state InterruptTongue leaves behind.
    /// </summary>
    private bool mSubscribedToAnimStateExitEvent = false;

    // External Prevent Tongue Out.
    private bool mExternalPreventTongueOut = false;

    // Throw Grab delay.
    private bool mThrowItemRegrabDelayActive = false;

    // Blend to tongue anim pose.
    private float mBlendToTongueAnimPoseCurrent = 0.0f;
    /// <summary>
    /// Handle of the running blend-back coroutine, so a new blend-back can stop the old one instead
    /// of running two at once.
    /// </summary>
    private Coroutine mCoroutineBlendTongueAnimPoseToDefault = null;

    // Timeout.
    private float mTimeoutCurrent = 0.0f;

    // Tongue Pickup End.
    private const string mEatOverlayEndFlag = "EatOverlayEnd";

    /// <summary>
    /// Near and far tween settings. StartTongueOut blends them into Blend according to how far away
    /// the grab is.
    /// </summary>
    [Serializable]
    public class TongueTweenParams
    {
        public TweenParams NearParams;
        public TweenParams FarParams;

        [HideInInspector]
        public TweenParams Blend;
    }

    /// <summary>
    /// Two sets of these exist per params, one for grabbing an item and one for an empty tongue.
    /// The mouth speed multipliers are derived from whichever set is used.
    /// </summary>
    [Serializable]
    public class TongueClips
    {
        public AnimationClip OutEatOverlay;
        public AnimationClip OutJawOverride;
        public AnimationClip ReturnEatOverlay;
        public AnimationClip ReturnJawOverride;
    }

    /// <summary>
    /// In ReverseDirection, ItemDirection is turned 180 degrees and the picker holder is rotated to
    /// match.
    /// </summary>
    public enum TongueMode
    {
        Default,
        ReverseDirection
    }

    /// <summary>
    /// Usual order is TongueOut, TongueOutEnd, TongueReturn, then TongueExitAnim or TongueComplete,
    /// then None. The wait and pre-blend states can come before TongueOut. None and TongueComplete
    /// count as inactive for IsTonguePickupActive.
    /// </summary>
    public enum TongueState
    {
        None,
        WaitForPreventTongueOutInactive,
        PreTongueOutAnimBlendToTonguePose,
        TongueOut,
        TongueOutEnd,
        TongueReturn,
        TongueExitAnim,
        TongueComplete,
    }

    /// <summary>
    /// One key in the curve that maps normalised grab distance to the extra length the tongue
    /// reaches past the item. GetGrabStretchLength interpolates linearly between keys.
    /// </summary>
    [Serializable]
    public struct GrabStretchProgress
    {
        public float StretchLength;
        public float Progress;
    }

    /// <summary>
    /// Dispatched on the player's object dispatcher each time TongueOut starts. A single instance
    /// is reused.
    /// </summary>
    public class PlayerTongueStartTonguePickupEvent : EventParams { }

    // Properties.
    private TongueParams CurrentTongueParams { get { return mOverrideTongueParams != null ? mOverrideTongueParams : mTongueParams; } }

    /// <summary>
    /// World position of the joint's rest point. TransformVector applies the parent's rotation and
    /// scale to the offset.
    /// </summary>
    public Vector3 TongueStartPosition
    {
        get
        {
            return mTongueParent.position + mTongueParent.TransformVector(mTongueStartOffset);
        }
    }
    /// <summary>
    /// The player's forward turned about Y by the head tracker's look angle, plus 180 degrees in
    /// ReverseDirection. It is used for the wall ray, the item distance projection and the tongue
    /// visual's rotation.
    /// </summary>
    private Vector3 ItemDirection
    {
        get
        {
            return Quaternion.Euler(
                0f,
                mPlayerLogic.MyPlayerItemHeadTracker.LookAngle + ((mTongueMode != TongueMode.ReverseDirection) ? 0f : 180f),
                0f)
                * transform.forward;
        }
    }

    // Animator Hashes.
    private static readonly int sEatAdditiveHash = Animator.StringToHash("EatAdditive");
    private static readonly int sEatJawOverrideHash = Animator.StringToHash("JawOverride");
    private static readonly int sTongueGrabHasItemHash = Animator.StringToHash("TongueGrabHasItem");
    private static readonly int sEatAdditiveItemBlendHash = Animator.StringToHash("EatAdditiveItemBlend");
    private static readonly int sEatEarlyGrabHash = Animator.StringToHash("EatEarlyGrab");
    private static readonly int sLockIdleVariantsHash = Animator.StringToHash("LockIdleVariants");
    private static readonly int sPreventTongueOutHash = Animator.StringToHash("PreventTongueOut");
    private static readonly int sBlendToTongueAnimPoseHash = Animator.StringToHash("ActivateTongueBlend");
    private static readonly int sRequiresTongueBlendHash = Animator.StringToHash("RequiresTongueBlend");

    #region Unity Events.

    /// <summary>
    /// Caches dependencies and subscribes to throw and control-dimension events. The animator and
    /// animation event handler come later, from OnPlayerLogicPostStartEvent.
    /// </summary>
    private void Awake()
    {
        mPlayerLogic = this.GetComponentWithAssert<PlayerLogic>();
        mPlayerThrow = mPlayerLogic.MyPlayerThrow;
        mObjectEventDispatcher = mPlayerLogic.MyObjectEventDispatcher;

        // The parent and rest offset are read once here. Changing the joint's parent or rest
        // position after Awake would not be picked up.
        mTongueParent = TongueJoint.parent;
        mTongueStartOffset = TongueJoint.localPosition;
        mLastTongueScale = TongueJoint.lossyScale;

        // The exit callback is only subscribed through SubscribeToAnimStateExitEvent, which keeps
        // the guard flag in step.
        mOnAnimatorStateExitEvent = new EventDispatcher<AnimatorStateExitEvent>.EventCallback(OnAnimatorStateExitEvent);

        // This uses the global static dispatcher, not the player's own dispatcher. The handler
        // removes itself on first call.
        EventDispatcher<PlayerLogicPostStartEvent>.Subscribe(new EventDispatcher<PlayerLogicPostStartEvent>.EventCallback(OnPlayerLogicPostStartEvent));
        mObjectEventDispatcher.Subscribe<PlayerThrow.ThrowMouthClearEvent>(new EventDispatcher<PlayerThrow.ThrowMouthClearEvent>.EventCallback(OnThrowMouthClearEvent));
        mObjectEventDispatcher.Subscribe<PlayerThrow.BeginThrowEvent>(new EventDispatcher<PlayerThrow.BeginThrowEvent>.EventCallback(OnBeginThrowEvent));
        mObjectEventDispatcher.Subscribe<PlayerThrow.ThrowEvent>(new EventDispatcher<PlayerThrow.ThrowEvent>.EventCallback(OnThrowEvent));
        mObjectEventDispatcher.Subscribe<PlayerSetControlDimensionsEvent>(new EventDispatcher<PlayerSetControlDimensionsEvent>.EventCallback(OnPlayerSetControlDimensionsEvent));
    }

    /// <summary>
    /// Removes the subscriptions made in Awake and in the post-start handler.
    /// </summary>
    private void OnDestroy()
    {
        UnsubscribeFromAnimStateExitEvent();

        mPlayerThrow.ThrowablePicker2D.ItemTrackerBehaviour.OnItemAddedToTracker -= On2DItemAddedToTracker;

        mObjectEventDispatcher.Unsubscribe<PlayerThrow.ThrowMouthClearEvent>(new EventDispatcher<PlayerThrow.ThrowMouthClearEvent>.EventCallback(OnThrowMouthClearEvent));
        mObjectEventDispatcher.Unsubscribe<PlayerThrow.BeginThrowEvent>(new EventDispatcher<PlayerThrow.BeginThrowEvent>.EventCallback(OnBeginThrowEvent));
        mObjectEventDispatcher.Unsubscribe<PlayerThrow.ThrowEvent>(new EventDispatcher<PlayerThrow.ThrowEvent>.EventCallback(OnThrowEvent));
        mObjectEventDispatcher.Unsubscribe<PlayerSetControlDimensionsEvent>(new EventDispatcher<PlayerSetControlDimensionsEvent>.EventCallback(OnPlayerSetControlDimensionsEvent));
    }

    #endregion // Unity Events.

    #region Reset Interface.

    /// <summary>
    /// DoReset stops every coroutine on this component, which includes any regrab delay. That is
    /// why the regrab flag is cleared by hand.
    /// </summary>
    public void DoReset()
    {
        mExternalPreventTongueOut = false;
        mThrowItemRegrabDelayActive = false;

        // The blend float is zeroed before entering None, so the blend-back coroutine that
        // StartTongueNone starts sees 0 and ends at once.
        StopAllCoroutines();
        mCoroutineBlendTongueAnimPoseToDefault = null;
        mPlayerAnimator.SetFloat(sBlendToTongueAnimPoseHash, 0.0f);
        SetTongueMode(TongueMode.Default);
        SetTongueState(TongueState.None);
    }

    #endregion // Reset Interface.

    #region Events.

    /// <summary>
    /// Runs once. It fetches the current model's animator and event handler, subscribes to animator
    /// exits and hooks the 2D tracker.
    /// </summary>
    private void OnPlayerLogicPostStartEvent(PlayerLogicPostStartEvent ev)
    {
        EventDispatcher<PlayerLogicPostStartEvent>.Unsubscribe(new EventDispatcher<PlayerLogicPostStartEvent>.EventCallback(OnPlayerLogicPostStartEvent));

        mPlayerAnimator = mPlayerLogic.MyPlayerXFModels.GetAnimatorCurrent();
        mAnimationEventHandler = mPlayerLogic.MyPlayerXFModels.GetPlayerAnimationEventHandlerCurrent();

        mEatOverlaySpeedMultiplierParameter = PlayerAnimationHash.ParameterSpeedMultiplier5;
        mEatJawOverrideSpeedMultiplierParameter = PlayerAnimationHash.ParameterSpeedMultiplier6;

        SubscribeToAnimStateExitEvent();

        // When a 2D item enters tracking during an active pickup, a pickup update runs without
        // advancing the tween, so the new item can be targeted in the same frame.
        mPlayerThrow.ThrowablePicker2D.ItemTrackerBehaviour.OnItemAddedToTracker += On2DItemAddedToTracker;
    }

    /// <summary>
    /// Unity runs LateUpdate after the Animator has posed the bones, so writing the joint here
    /// overrides the animated bone with the cached tongue position.
    /// </summary>
    private void LateUpdate()
    {
        if (!IsTonguePickupActive())
        {
            return;
        }

        mLastTongueScale = TongueJoint.lossyScale;
        UpdateTonguePosition();
    }

    #endregion // Events.

    #region External Interface.

    /// <summary>
    /// First undoes the rotation of the outgoing mode, then applies the rotation of the incoming
    /// one. Setting ReverseDirection twice still clears and re-rotates the picker.
    /// </summary>
    public void SetTongueMode(TongueMode tongueMode)
    {
        switch (mTongueMode)
        {
            case TongueMode.ReverseDirection:
                SetThrowablePickerHolderRotation(0f);
                break;
        }

        switch (tongueMode)
        {
            case TongueMode.ReverseDirection:
                SetThrowablePickerHolderRotation(180f);
                break;
        }

        mTongueMode = tongueMode;
    }

    /// <summary>
    /// Clears the tracker's items, then toggles the holder inactive around the rotation change.
    /// This runs its disable and enable callbacks so tracking starts again with the new facing.
    /// </summary>
    private void SetThrowablePickerHolderRotation(float yRotation)
    {
        mPlayerThrow.Picker.ItemTrackerBehaviour.ClearItems();
        ThrowablePickerHolder.gameObject.SetActive(false);
        ThrowablePickerHolder.transform.localEulerAngles = new Vector3(0f, yRotation, 0f);
        ThrowablePickerHolder.gameObject.SetActive(true);
    }

    /// <summary>
    /// Pass null to return to the params chosen for the current control dimensions.
    /// </summary>
    public void SetOverrideTongueParams(TongueParams tongueParams)
    {
        mOverrideTongueParams = tongueParams;
    }

    /// <summary>
    /// The per-tick driver. The tongue length is tween value times target length. For example, a
    /// tween value of 0.5 and a target of 4 give 2, which the wall check may then shorten. If
    /// nothing is targeted and an item is found within that length, the target is re-aimed at the
    /// item and the position is recomputed at once. Blends and the state update follow, and finally
    /// the timeout.
    /// </summary>
    public void UpdateTonguePickup(bool updateAnimation)
    {
        if (updateAnimation)
        {
            // Passing false reuses the current tween value. On2DItemAddedToTracker calls it that
            // way so the tween does not advance twice in one frame.
            mTweenTongue.TweenValue();
        }

        float tongueLength = mTweenTongue.CurrentValue * mTargetTongueLength;

        RaycastWallCheck(tongueLength);

        Vector3 lerpedTonguePosition = Vector3.forward * mWallAdjustedTongueLength;

        // When an item is found, the target becomes its distance, never less than MinGrabLength.
        // The position is then rebuilt from the wall-limited values already computed this tick.
        if (!mTargetGrabItem.HasValue && TryFindItemToGrab(mWallAdjustedTongueLength))
        {
            // Tween to first item.
            mTargetTongueLength = Mathf.Max(mTargetGrabItem.Value.DistanceFromPlayer, CurrentTongueParams.MinGrabLength);
            mWallAdjustedTongueLength = mTweenTongue.CurrentValue * mWallAdjustedTargetTongueLength;
            UpdateIsTongueTouchingWall();
            mTonguePositon = lerpedTonguePosition = Vector3.forward * mWallAdjustedTongueLength;

            UpdateTonguePosition();
        }

        // Update animator parameters.
        {
            // The blend target is 1 while holding an item or heading for one, otherwise 0.
            float animAdditiveItemBlend = (!mPlayerThrow.Item && mTargetGrabItem == null) ? 0.0f : 1.0f;
            // Moves by speed × deltaTime per tick. For example, a speed of 4 at 0.05 s moves the
            // blend 0.2.
            mEatAdditiveItemBlendCurrent = Mathf.MoveTowards(mEatAdditiveItemBlendCurrent, animAdditiveItemBlend, CurrentTongueParams.TongueFindItemAnimBlendSpeed * Time.deltaTime);
            mPlayerAnimator.SetFloat(sEatAdditiveItemBlendHash, mEatAdditiveItemBlendCurrent);

            // None and TongueComplete have no per-tick update, so they only change on events, an
            // interrupt or a reset.
            switch (mTongueState)
            {
                case TongueState.WaitForPreventTongueOutInactive: UpdateWaitForPreventTongueOutInactive(); break;
                case TongueState.PreTongueOutAnimBlendToTonguePose: UpdatePreTongueOutAnimBlendToTonguePose(); break;
                case TongueState.TongueOut: UpdateTongueOut(lerpedTonguePosition); break;
                case TongueState.TongueOutEnd: UpdateTongueOutEnd(lerpedTonguePosition); break;
                case TongueState.TongueReturn: UpdateTongueReturn(lerpedTonguePosition); break;
                case TongueState.TongueExitAnim: UpdateTongueExitAnim(); break;
            }

            // mTimeoutCurrent is set when a pickup starts. When the countdown reports completion,
            // InterruptTongue runs, and it acts only in the states it lists.
            if (MoveMath.CountdownToZero(ref mTimeoutCurrent))
            {
                InterruptTongue();
            }
        }
    }

    /// <summary>
    /// Uses exact float equality. When the current length has reached the wall-limited target, the
    /// target collapses to that length. During TongueOut the tween is also jumped to its end, so
    /// the out phase finishes against the wall.
    /// </summary>
    private void UpdateIsTongueTouchingWall()
    {
        if (mWallAdjustedTongueLength == mWallAdjustedTargetTongueLength)
        {
            mTargetTongueLength = mWallAdjustedTargetTongueLength;

            if (mTongueState == TongueState.TongueOut)
            {
                mTweenTongue.SetProgress(1.0f);
            }
        }
    }

    /// <summary>
    /// Points the visual along ItemDirection and divides the offset by the lossy scale on each
    /// axis. For example, an offset of z 2 with a scale of 0.5 becomes local z 4.
    /// </summary>
    private void UpdateTonguePosition()
    {
        Quaternion visualRotation = Quaternion.LookRotation(ItemDirection);
        TongueVisual.transform.rotation = visualRotation;
        Vector3 scaledTonguePosition = new Vector3(
            mTonguePositon.x / mLastTongueScale.x,
            mTonguePositon.y / mLastTongueScale.y,
            mTonguePositon.z / mLastTongueScale.z);

        TongueJoint.localPosition = scaledTonguePosition;
    }

    /// <summary>
    /// Waits for the animator's PreventTongueOut bool to clear. An external prevent then cancels to
    /// None; otherwise the tongue goes out, after a pose blend if the current anim needs one.
    /// </summary>
    private void UpdateWaitForPreventTongueOutInactive()
    {
        // Wait until the eat overlay is done and safe to tongue out again.
        if (!IsAnimatorPreventTongueOutActive())
        {
            if (mExternalPreventTongueOut)
            {
                SetTongueState(TongueState.None);
            }
            else if (DoesCurrentAnimRequireTongueBlend())
            {
                SetTongueState(TongueState.PreTongueOutAnimBlendToTonguePose);
            }
            else
            {
                SetTongueState(TongueState.TongueOut);
            }
        }
    }

    /// <summary>
    /// Counts the remaining blend time down and maps it from duration to 0 onto a blend of 0 to 1.
    /// For example, a duration of 0.2 with 0.05 remaining gives 0.75.
    /// </summary>
    private void UpdatePreTongueOutAnimBlendToTonguePose()
    {
        MoveMath.CountdownToZero(ref mBlendToTongueAnimPoseCurrent);
        float blend = MoveMath.MapClamped(mBlendToTongueAnimPoseCurrent, CurrentTongueParams.BlendToTongueAnimPoseDuration, 0f, 0f, 1f);
        mPlayerAnimator.SetFloat(sBlendToTongueAnimPoseHash, blend);

        // Once the blend is complete, the same checks run again, because an external or animator
        // block may have started during the blend.
        if (mBlendToTongueAnimPoseCurrent == 0)
        {
            if (mExternalPreventTongueOut)
            {
                SetTongueState(TongueState.None);
            }
            else if (IsAnimatorPreventTongueOutActive())
            {
                SetTongueState(TongueState.WaitForPreventTongueOutInactive);
            }
            else
            {
                SetTongueState(TongueState.TongueOut);
            }
        }
    }

    /// <summary>
    /// Only one blend-back runs at a time. A new call stops the previous coroutine and starts again
    /// from the animator's current value.
    /// </summary>
    private void BlendTongueAnimPoseToDefault()
    {
        if (mCoroutineBlendTongueAnimPoseToDefault != null)
        {
            StopCoroutine(mCoroutineBlendTongueAnimPoseToDefault);
        }

        mCoroutineBlendTongueAnimPoseToDefault = StartCoroutine(UpdateBlendTongueAnimPoseToDefault());
    }

    /// <summary>
    /// Turns the current blend into remaining seconds, counts them down and maps them back. For
    /// example, a duration of 0.2 and a blend of 0.5 give 0.1 s; after a 0.02 s step that is 0.08
    /// s, or a blend of 0.4. It ends once the blend reaches 0.
    /// </summary>
    private IEnumerator UpdateBlendTongueAnimPoseToDefault()
    {
        float currentAnimBlend = mPlayerAnimator.GetFloat(sBlendToTongueAnimPoseHash);

        while (currentAnimBlend > 0)
        {
            float currentAnimBlendRemainingSeconds = currentAnimBlend * CurrentTongueParams.BlendToTongueAnimPoseDuration;
            MoveMath.CountdownToZero(ref currentAnimBlendRemainingSeconds);
            currentAnimBlend = MoveMath.MapClamped(currentAnimBlendRemainingSeconds, CurrentTongueParams.BlendToTongueAnimPoseDuration, 0.0f, 1.0f, 0.0f);
            mPlayerAnimator.SetFloat(sBlendToTongueAnimPoseHash, currentAnimBlend);

            yield return null;
        }
    }

    /// <summary>
    /// Only acts while the mouth is empty and an item is targeted. A deactivated item is dropped.
    /// Once the tween passes the grab fraction, the item is picked up if the squared distance still
    /// fits the target length, otherwise it is dropped.
    /// </summary>
    private void UpdateTongueOut(Vector3 tonguePosition)
    {
        if (!mPlayerThrow.Item && mTargetGrabItem.HasValue)
        {
            if (!mTargetGrabItem.Value.Item.gameObject.activeInHierarchy)
            {
                SetTargetGrabItem(null);
            }
            else if (mTweenTongue.CurrentValue >= mTongueTweenGrabProgress)
            {
                if (CanTongueReachTargetItem())
                {
                    PickupItemTongue();
                }
                else
                {
                    SetTargetGrabItem(null);
                }
            }
        }

        mTonguePositon = tonguePosition;
    }

    /// <summary>
    /// Holds the tongue at the frozen fraction while the countdown runs, then starts the return.
    /// Any remaining target is picked up at once.
    /// </summary>
    private void UpdateTongueOutEnd(Vector3 tonguePosition)
    {
        if (mTargetGrabItem != null)
        {
            PickupItemTongue();
        }

        // The early grab test compares the target length, not the item's position, with
        // TongueReturnEndDistance. A short tongue therefore attaches the item to the mouth right
        // away.
        if (mPlayerThrow.Item && IsItemCloseEnoughToEarlyGrab())
        {
            AttachToMouthJoint();
            mPlayerAnimator.SetBool(sEatEarlyGrabHash, true);
        }

        if (MoveMath.CountdownToZero(ref mTongueOutEndCurrent))
        {
            SetTongueState(TongueState.TongueReturn);
        }

        mTonguePositon = Vector3.forward * (mTongueOutEndProgress * mWallAdjustedTargetTongueLength);
    }

    /// <summary>
    /// A target still pending here is picked up at once. When the return tween ends, the joint
    /// snaps to rest and the state becomes TongueExitAnim while holding an item, or TongueComplete
    /// when empty.
    /// </summary>
    private void UpdateTongueReturn(Vector3 tonguePosition)
    {
        if (mTargetGrabItem != null)
        {
            PickupItemTongue();
        }

        if (mPlayerThrow.Item && IsItemCloseEnoughToEarlyGrab())
        {
            AttachToMouthJoint();
            mPlayerAnimator.SetBool(sEatEarlyGrabHash, true);
        }

        if (!mTweenTongue.IsTweening())
        {
            SetTongueState(mPlayerThrow.Item ? TongueState.TongueExitAnim : TongueState.TongueComplete);
            mTonguePositon = mTongueStartOffset;
        }
        else
        {
            mTonguePositon = tonguePosition;
        }
    }

    /// <summary>
    /// Waits for the perma flag raised through the animation event handler. StartTongueNone clears
    /// it for the next pickup.
    /// </summary>
    private void UpdateTongueExitAnim()
    {
        if (mAnimationEventHandler.IsPermaFlagSet(mEatOverlayEndFlag))
        {
            SetTongueState(TongueState.TongueComplete);
        }
    }

    /// <summary>
    /// PreTongueOutAnimBlendToTonguePose, None and TongueComplete are not interrupted. While
    /// holding an item, it jumps straight to the finished pose: the item is mouth-attached and
    /// scaled down at once, and the animator exit subscription is dropped. Later throw events are
    /// then what move it on through TongueComplete back to None. Without an item, it returns to
    /// None and the default eat poses.
    /// </summary>
    public void InterruptTongue()
    {
        switch (mTongueState)
        {
            case TongueState.WaitForPreventTongueOutInactive:
            case TongueState.TongueOut:
            case TongueState.TongueOutEnd:
            case TongueState.TongueReturn:
            case TongueState.TongueExitAnim:
                if (mPlayerThrow.Item)
                {
                    AttachToMouthJoint();
                    SetTongueState(TongueState.TongueComplete);
                    SetTongueActive(false);
                    mPlayerAnimator.SetBool(sEatAdditiveHash, true);
                    mPlayerAnimator.SetBool(sEatJawOverrideHash, true);
                    mPlayerAnimator.SetBool(sLockIdleVariantsHash, false);
                    mEatAdditiveItemBlendCurrent = 1.0f;
                    mPlayerAnimator.SetFloat(sEatAdditiveItemBlendHash, mEatAdditiveItemBlendCurrent);

                    mPlayerThrow.Item.ResetMouthScale();
                    mPlayerThrow.Item.StartMouthScaleDown(CurrentTongueParams.TongueReturnParams.Blend);
                    mPlayerThrow.Item.FinishMouthScaleDown();

                    UnsubscribeFromAnimStateExitEvent();

                    // Zero-length crossfades make the end poses apply immediately instead of
                    // waiting for the overlay clips to finish.
                    mPlayerLogic.Transition.CrossFadeInFixedTime(PlayerAnimationHash.AmimatorStateEatOverlayEndPose, 0f, 0f);
                    mPlayerLogic.Transition.CrossFadeInFixedTime(PlayerAnimationHash.AmimatorStateEatJawOverrideEndPose, 0f, 0f); // Jaw Override layer
                }
                else
                {
                    SetTongueState(TongueState.None);

                    UnsubscribeFromAnimStateExitEvent();

                    mPlayerLogic.Transition.CrossFadeInFixedTime(PlayerAnimationHash.AnimatorStateEatDefault, 0f, 0f);
                    mPlayerLogic.Transition.CrossFadeInFixedTime(PlayerAnimationHash.AnimatorStateEatJawDefault, 0f, 0f); // Jaw Override layer
                }
                
                // Cleared directly rather than through SetTargetGrabItem, so the animator's
                // TongueGrabHasItem bool is left as it was.
                mTargetGrabItem = null;
                break;
        }
    }

    /// <summary>
    /// Casts from the player's position at tongue height along ItemDirection. The ray length is the
    /// target plus an offset: the joint's horizontal distance from the pivot plus a param that
    /// depends on carrying an item. The first qualifying hit in the buffer shortens both lengths.
    /// For example, with an offset of 0.5, a hit at 3, a target of 4 and a current length of 2, the
    /// results are 2.5 and 2.
    /// </summary>
    private void RaycastWallCheck(float tongueLength)
    {
        mWallAdjustedTargetTongueLength = mTargetTongueLength;
        mWallAdjustedTongueLength = tongueLength;

        Vector3 playerPos = transform.position;
        playerPos.y = TongueStartPosition.y;
        Ray wallCheckRay = new Ray(playerPos, ItemDirection);
        Vector3 tongueAttach = mTongueStartOffset;
        tongueAttach.y = 0.0f;
        float tongueWallCheckOffset = tongueAttach.magnitude + (((mPlayerThrow.Item && !mTargetGrabItem.HasValue) ? CurrentTongueParams.TongueWallOffsetItem : CurrentTongueParams.TongueWallOffsetNoItem));
        int hitCount = Physics.RaycastNonAlloc(wallCheckRay, mWallCheckHits, mTargetTongueLength + tongueWallCheckOffset, WallLayerMask, QueryTriggerInteraction.Collide);
        for(int i = 0; i < hitCount; i++)
        {
            // Triggers are included by the query, but those on the default layer are skipped.
            // Triggers on other layers in the mask still count as walls.
            if(mWallCheckHits[i].collider.isTrigger && mWallCheckHits[i].collider.gameObject.layer == Layers.LayerDefault.ID)
            {
                continue;
            }

            mWallAdjustedTargetTongueLength = Mathf.Min(mWallCheckHits[i].distance - tongueWallCheckOffset, mTargetTongueLength);
            mWallAdjustedTongueLength = Mathf.Min(mWallCheckHits[i].distance - tongueWallCheckOffset, tongueLength);
            UpdateIsTongueTouchingWall();
            break;
        }
    }

    /// <summary>
    /// Returns true only when a candidate was found and stored as the target.
    /// </summary>
    private bool TryFindItemToGrab(float tongueLength)
    {
        PlayerSightItemTracker<ThrowablePickup>.TrackedItem? itemCandidate = GetGrabItemCandidate(tongueLength);
        if (itemCandidate.HasValue)
        {
            SetTargetGrabItem(itemCandidate);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Keeps the animator's TongueGrabHasItem bool in step with whether a target exists.
    /// </summary>
    private void SetTargetGrabItem(PlayerSightItemTracker<ThrowablePickup>.TrackedItem? targetGrabItem)
    {
        mTargetGrabItem = targetGrabItem;
        mPlayerAnimator.SetBool(sTongueGrabHasItemHash, mTargetGrabItem.HasValue);
    }

    /// <summary>
    /// Flattens the item to tongue height and projects it onto ItemDirection, so the result is
    /// forward distance only, squared. For example, 3 ahead and 1 to the side gives 9.
    /// </summary>
    private float GetPlayerToItemSquareDistance(ThrowablePickup throwablePickup)
    {
        Vector3 originPosition = TongueStartPosition;
        Vector3 itemPosition = throwablePickup.transform.position;
        itemPosition.y = originPosition.y;

        Vector3 playerToItem = itemPosition - originPosition;
        playerToItem = Vector3.Project(playerToItem, ItemDirection);

        return playerToItem.sqrMagnitude;
    }

    /// <summary>
    /// Both sides are squared, so the reach test needs no square root.
    /// </summary>
    private bool CanTongueReachTargetItem()
    {
        float itemDistance = GetPlayerToItemSquareDistance(mTargetGrabItem.Value.Item);
        float tongueLength = (mTargetTongueLength * mTargetTongueLength);

        return (itemDistance <= tongueLength);
    }

    private bool IsItemCloseEnoughToEarlyGrab()
    {
        return mTargetTongueLength < CurrentTongueParams.TongueReturnEndDistance;
    }

    /// <summary>
    /// Refuses during the post-throw regrab delay. Otherwise a pickup may start only from None.
    /// </summary>
    public bool CanEnterTonguePickup()
    {
        if (mThrowItemRegrabDelayActive)
        {
            return false;
        }

        return (mTongueState == TongueState.None);
    }

    /// <summary>
    /// Each throw starts its own delay. The flag is cleared when any running delay finishes.
    /// </summary>
    private IEnumerator PerformItemRegrabDelay()
    {
        mThrowItemRegrabDelayActive = true;
        yield return Yielders.Seconds(CurrentTongueParams.ThrowItemRegrabDelay);
        mThrowItemRegrabDelayActive = false;
    }

    public bool IsTonguePickupActive()
    {
        return (mTongueState != TongueState.None && mTongueState != TongueState.TongueComplete);
    }

    public bool IsTongueTweenActive()
    {
        return (IsTonguePickupActive() && mTongueState != TongueState.TongueExitAnim);
    }

    private void SetTongueState(TongueState newState)
    {
        ExitTongueState();
        EnterTongueState(newState);
    }

    public void ExternalPreventTongueOut(bool preventTongueOut)
    {
        mExternalPreventTongueOut = preventTongueOut;
    }

    /// <summary>
    /// Does nothing under an external prevent or while a push-pull handle is available. It does not
    /// check CanEnterTonguePickup itself, and it also starts the timeout countdown.
    /// </summary>
    public void StartTonguePickup()
    {
        if (mExternalPreventTongueOut)
        {
            return;
        }

        if (mPlayerLogic.States.Common.Common3DPushPull.IsHandleAvailable())
        {
            return;
        }

        mTimeoutCurrent = TimeoutDuration;

        if (IsAnimatorPreventTongueOutActive())
        {
            SetTongueState(TongueState.WaitForPreventTongueOutInactive);
        }
        else if (DoesCurrentAnimRequireTongueBlend())
        {
            SetTongueState(TongueState.PreTongueOutAnimBlendToTonguePose);
        }
        else
        {
            SetTongueState(TongueState.TongueOut);
        }
    }

    private bool IsAnimatorPreventTongueOutActive()
    {
        return mPlayerAnimator.GetBool(sPreventTongueOutHash);
    }

    private bool DoesCurrentAnimRequireTongueBlend()
    {
        return mPlayerAnimator.GetInteger(sRequiresTongueBlendHash) > 0;
    }

    private void SetTongueActive(bool active)
    {
        TongueVisual.SetActive(active);
    }

    /// <summary>
    /// Of all the states, only TongueReturn has exit work. The tween is stopped on every
    /// transition, so the next state starts from a clean tween.
    /// </summary>
    private void ExitTongueState()
    {
        switch (mTongueState)
        {
            case TongueState.TongueOut: EndTongueOut(); break;
            case TongueState.TongueOutEnd: EndTongueOutEnd(); break;
            case TongueState.TongueReturn: EndTongueReturn(); break;
        }

        mTweenTongue.Stop();
    }

    private void EndTongueOut()
    {
    }

    private void EndTongueOutEnd()
    {
    }

    /// <summary>
    /// Leaving the return settles the animator. A held item is mouth-attached with a full item
    /// blend; an empty mouth turns off the eat layers. The visual is hidden and the pose blend
    /// eases back.
    /// </summary>
    private void EndTongueReturn()
    {
        if (mPlayerThrow.Item)
        {
            AttachToMouthJoint();
            mEatAdditiveItemBlendCurrent = 1.0f;
        }
        else
        {
            mPlayerAnimator.SetBool(sEatAdditiveHash, false);
            mPlayerAnimator.SetBool(sEatJawOverrideHash, false);
            mEatAdditiveItemBlendCurrent = 0.0f;
        }

        mPlayerAnimator.SetFloat(sEatAdditiveItemBlendHash, mEatAdditiveItemBlendCurrent);
        mPlayerAnimator.SetBool(sEatEarlyGrabHash, false);
        mPlayerAnimator.SetBool(sLockIdleVariantsHash, false);

        SetTongueActive(false);
        BlendTongueAnimPoseToDefault();
    }

    /// <summary>
    /// The new state is stored after its enter handler runs, so the handlers still see the previous
    /// mTongueState. TongueExitAnim and TongueComplete have no enter handler.
    /// </summary>
    private void EnterTongueState(TongueState newState)
    {
        switch (newState)
        {
            case TongueState.None: StartTongueNone(); break;
            case TongueState.WaitForPreventTongueOutInactive: StartWaitForPreventTongueOutInactive(); break;
            case TongueState.PreTongueOutAnimBlendToTonguePose: StartPreTongueOutAnimBlendToTonguePose(); break;
            case TongueState.TongueOut: StartTongueOut(); break;
            case TongueState.TongueOutEnd: StartTongueOutEnd(); break;
            case TongueState.TongueReturn: StartTongueReturn(); break;
        }

        mTongueState = newState;
    }

    /// <summary>
    /// Reacts only while a pickup is active.
    /// </summary>
    private void On2DItemAddedToTracker(PlayerSightItemTracker<ThrowablePickup>.TrackedItem item)
    {
        if(!IsTonguePickupActive())
        {
            return;
        }

        UpdateTonguePickup(false);
    }

    /// <summary>
    /// Accepts the picker's highlighted item when its distance minus its grab radius fits the
    /// length and no wall is in the way. For example, a distance of 5, a radius of 1 and a length
    /// of 4 pass.
    /// </summary>
    private PlayerSightItemTracker<ThrowablePickup>.TrackedItem? GetGrabItemCandidate(float tongueLength)
    {
        PlayerSightItemTracker<ThrowablePickup>.TrackedItem? candidate = mPlayerThrow.Picker.FindHighlightedItem();
        if(candidate.HasValue &&
            candidate.Value.DistanceFromPlayer - candidate.Value.Item.GrabRadius <= tongueLength &&
            !ItemCandidateIsBehindWall(candidate.Value))
        {
            return candidate;
        }
        return null;
    }

    /// <summary>
    /// Casts from the tongue start toward the item's centre, up to the base tongue length, ignoring
    /// triggers. No hit, or a hit farther away than the item, means not blocked. A nearer hit
    /// blocks unless its rigidbody belongs to the item itself.
    /// </summary>
    private bool ItemCandidateIsBehindWall(PlayerSightItemTracker<ThrowablePickup>.TrackedItem itemCandidate)
    {
        Vector3 direction = (itemCandidate.Item.transform.position - TongueStartPosition).normalized;
        Ray raycast = new Ray(TongueStartPosition, direction);

        RaycastHit hit;
        if(Physics.Raycast(raycast, out hit, mTongueParams.TongueLength, WallLayerMask, QueryTriggerInteraction.Ignore))
        {
            if(hit.distance > itemCandidate.DistanceFromPlayer)
            {
                return false;
            }

            // Hit the item we want, must have started inside its collider.
            return !hit.collider.attachedRigidbody || hit.collider.attachedRigidbody.gameObject != itemCandidate.Item.gameObject;
        }
        return false;
    }

    #endregion // External Interface.

    #region State Updates.

    /// <summary>
    /// Restores every eat-related animator value, clears the target and the exit-anim flag, eases
    /// the pose blend back, resubscribes to animator exits and returns the joint to rest.
    /// </summary>
    private void StartTongueNone()
    {
        SetTongueActive(false);

        mPlayerAnimator.SetBool(sEatAdditiveHash, false);
        mPlayerAnimator.SetBool(sEatJawOverrideHash, false);
        mPlayerAnimator.SetBool(sEatEarlyGrabHash, false);
        mPlayerAnimator.SetBool(sLockIdleVariantsHash, false);
        SetTargetGrabItem(null);
        mEatAdditiveItemBlendCurrent = 0.0f;
        mPlayerAnimator.SetFloat(sEatAdditiveItemBlendHash, mEatAdditiveItemBlendCurrent);

        mAnimationEventHandler.ClearPermaFlag(mEatOverlayEndFlag);

        mBlendToTongueAnimPoseCurrent = 0f;
        BlendTongueAnimPoseToDefault();

        SubscribeToAnimStateExitEvent();

        mTonguePositon = mTongueStartOffset;
    }

    /// <summary>
    /// Locks idle variants while waiting, so the idle animation does not change during the wait.
    /// </summary>
    private void StartWaitForPreventTongueOutInactive()
    {
        mPlayerAnimator.SetBool(sLockIdleVariantsHash, true);

        SubscribeToAnimStateExitEvent();
    }

    /// <summary>
    /// Resumes from the current animator blend. For example, a duration of 0.2 and a blend of 0.25
    /// leave 0.15 s to count down.
    /// </summary>
    private void StartPreTongueOutAnimBlendToTonguePose()
    {
        mBlendToTongueAnimPoseCurrent = CurrentTongueParams.BlendToTongueAnimPoseDuration - (mPlayerAnimator.GetFloat(sBlendToTongueAnimPoseHash) * CurrentTongueParams.BlendToTongueAnimPoseDuration);
    }

    /// <summary>
    /// With a candidate, the ratio of squared distances gives the normalised length. For example, a
    /// length of 4 and a distance of 2 give 4/16 = 0.25. The target is 4 × 0.25 plus the stretch,
    /// at least MinGrabLength; a stretch of 0.5 and a minimum of 1 give 1.5. Without a candidate,
    /// the tongue goes out to its full length and the tween uses the far settings.
    /// </summary>
    private void StartTongueOut()
    {
        float tongueTween = 0.0f;
        AnimationClip outEatOverlay = null;
        AnimationClip outJawOverride = null;

        TongueVisual.transform.localEulerAngles = Vector3.zero;

        PlayerSightItemTracker<ThrowablePickup>.TrackedItem? itemCandidate = GetGrabItemCandidate(CurrentTongueParams.TongueLength);
        if(itemCandidate.HasValue)
        {
            PlayerSightItemTracker<ThrowablePickup>.TrackedItem item = itemCandidate.Value;
            ThrowablePickup throwablePickup = item.Item;
            float distance = GetPlayerToItemSquareDistance(throwablePickup);

            float normalisedTongueLength = MoveMath.MapClamped(distance, 0f, (CurrentTongueParams.TongueLength * CurrentTongueParams.TongueLength), 0.0f, 1.0f);
            tongueTween = Mathf.Clamp(normalisedTongueLength, CurrentTongueParams.TongueTweenBlendStart, CurrentTongueParams.TongueTweenBlendEnd);
         
            float grabStretchLength = GetGrabStretchLength(normalisedTongueLength);

            mTargetTongueLength = Mathf.Max((CurrentTongueParams.TongueLength * normalisedTongueLength) + grabStretchLength, CurrentTongueParams.MinGrabLength);
            mTongueTweenGrabProgress = (mTargetTongueLength - grabStretchLength) / mTargetTongueLength;
            SetTargetGrabItem(itemCandidate);
            mEatAdditiveItemBlendCurrent = 1.0f;
            mPlayerAnimator.SetFloat(sEatAdditiveItemBlendHash, mEatAdditiveItemBlendCurrent);

            outEatOverlay = CurrentTongueParams.TongueItemClips.OutEatOverlay;
            outJawOverride = CurrentTongueParams.TongueItemClips.OutJawOverride;
        }
        else
        {
            mTargetTongueLength = CurrentTongueParams.TongueLength;
            mTongueTweenGrabProgress = 1f;
            tongueTween = 1f;
            mEatAdditiveItemBlendCurrent = 0.0f;
            mPlayerAnimator.SetFloat(sEatAdditiveItemBlendHash, mEatAdditiveItemBlendCurrent);
            SetTargetGrabItem(null);

            outEatOverlay = CurrentTongueParams.TongueNoItemClips.OutEatOverlay;
            outJawOverride = CurrentTongueParams.TongueNoItemClips.OutJawOverride;
        }

        mPlayerAnimator.SetBool(sEatAdditiveHash, true);
        mPlayerAnimator.SetBool(sEatJawOverrideHash, true);
        mPlayerAnimator.SetBool(sLockIdleVariantsHash, true);

        // The blended results are written into the Blend objects held by the current params.
        // StartTongueReturn and InterruptTongue read them later.
        TweenParams.Blend(CurrentTongueParams.TongueOutParams.NearParams, CurrentTongueParams.TongueOutParams.FarParams, ref CurrentTongueParams.TongueOutParams.Blend, tongueTween);
        TweenParams.Blend(CurrentTongueParams.TongueReturnParams.NearParams, CurrentTongueParams.TongueReturnParams.FarParams, ref CurrentTongueParams.TongueReturnParams.Blend, tongueTween);
        mTweenTongue.ChangeTweenParameters(0f, 1f, CurrentTongueParams.TongueOutParams.Blend);
        mTweenTongue.RestartTween(0.0f);

        // Each layer's speed multiplier comes from its out clip and the blended out duration.
        float speedMultiplier = AnimationUtils.CalculateSpeedMultiplier(outEatOverlay, CurrentTongueParams.TongueOutParams.Blend.Duration);
        mEatOverlaySpeedMultiplierParameter.SetFloat(mPlayerAnimator, speedMultiplier);

        speedMultiplier = AnimationUtils.CalculateSpeedMultiplier(outJawOverride, CurrentTongueParams.TongueOutParams.Blend.Duration);
        mEatJawOverrideSpeedMultiplierParameter.SetFloat(mPlayerAnimator, speedMultiplier);

        SetTongueActive(true);

        if (TongueOutAKEvent.IsValid())
        {
            TongueOutAKEvent.Post(gameObject);
        }

        SubscribeToAnimStateExitEvent();

        mPlayerLogic.MyObjectEventDispatcher.Dispatch(mPlayerTongueStartTonguePickupEvent);
    }

    /// <summary>
    /// Linear interpolation between the two keys that bracket the value. For example, keys (0, 0)
    /// and (0.5, 1) give 0.5 at 0.25.
    /// </summary>
    private float GetGrabStretchLength(float normalisedTongueLength)
    {
        GrabStretchProgress start;
        GrabStretchProgress end;
        GetGrabStretchProgressKeys(normalisedTongueLength, out start, out end);

        return MoveMath.MapClamped(normalisedTongueLength, start.Progress, end.Progress, start.StretchLength, end.StretchLength);
    }

    /// <summary>
    /// Needs at least two keys, in ascending Progress order. A value of exactly 1 uses the last
    /// pair, because the strict upper test cannot bracket it. A value outside every pair falls back
    /// to the first and last keys.
    /// </summary>
    private void GetGrabStretchProgressKeys(float progress, out GrabStretchProgress stretchStart, out GrabStretchProgress stretchEnd)
    {
        if (progress == 1f)
        {
            stretchStart = CurrentTongueParams.GrabStretchProgressKeys[CurrentTongueParams.GrabStretchProgressKeys.Length - 2];
            stretchEnd = CurrentTongueParams.GrabStretchProgressKeys[CurrentTongueParams.GrabStretchProgressKeys.Length - 1];
            return;
        }

        for (int i = 0; i < CurrentTongueParams.GrabStretchProgressKeys.Length - 1; i++)
        {
            if (CurrentTongueParams.GrabStretchProgressKeys[i].Progress <= progress &&
                CurrentTongueParams.GrabStretchProgressKeys[i + 1].Progress > progress)
            {
                stretchStart = CurrentTongueParams.GrabStretchProgressKeys[i];
                stretchEnd = CurrentTongueParams.GrabStretchProgressKeys[i + 1];
                return;
            }
        }

        stretchStart = CurrentTongueParams.GrabStretchProgressKeys[0];
        stretchEnd = CurrentTongueParams.GrabStretchProgressKeys[CurrentTongueParams.GrabStretchProgressKeys.Length - 1];
    }

    /// <summary>
    /// Freezes the extension where the tween stopped and sets the overlay and jaw speeds to 0, so
    /// the open mouth holds.
    /// </summary>
    private void StartTongueOutEnd()
    {
        mTongueOutEndCurrent = CurrentTongueParams.TongueOutEndDuration;
        mTongueOutEndProgress = mTweenTongue.CurrentValue;

        // Pause the mouth open anim.
        mEatOverlaySpeedMultiplierParameter.SetFloat(mPlayerAnimator, 0f);
        mEatJawOverrideSpeedMultiplierParameter.SetFloat(mPlayerAnimator, 0f);
    }

    /// <summary>
    /// The tween runs from 1 to tweenEnd and restarts at 1 minus the current value. For example, a
    /// value of 0.8 restarts at 0.2. tweenEnd is the return distance over the target: 0.5 / 2 gives
    /// 0.25, so the return stops 0.5 units out. A target of 0 or less keeps 1.
    /// </summary>
    private void StartTongueReturn()
    {
        float tweenProgress = 1f - mTweenTongue.CurrentValue;
        float tweenEnd = 1f;
        if (mTargetTongueLength > 0f)
        {
            tweenEnd = Mathf.Clamp01(CurrentTongueParams.TongueReturnEndDistance / mTargetTongueLength);
        }

        mTweenTongue.ChangeTweenParameters(1f, tweenEnd, CurrentTongueParams.TongueReturnParams.Blend);
        mTweenTongue.RestartTween(tweenProgress);

        AnimationClip returnEatOverlay = null;
        AnimationClip returnJawOverride = null;
        if (mPlayerThrow.Item)
        {
            // A held item starts scaling down in the mouth using the same return tween settings.
            mPlayerThrow.Item.StartMouthScaleDown(CurrentTongueParams.TongueReturnParams.Blend);
            returnEatOverlay = CurrentTongueParams.TongueItemClips.ReturnEatOverlay;
            returnJawOverride = CurrentTongueParams.TongueItemClips.ReturnJawOverride;
        }
        else
        {
            returnEatOverlay = CurrentTongueParams.TongueNoItemClips.ReturnEatOverlay;
            returnJawOverride = CurrentTongueParams.TongueNoItemClips.ReturnJawOverride;
        }

        // Mouth close.
        float speedMultiplier = AnimationUtils.CalculateSpeedMultiplier(returnEatOverlay, CurrentTongueParams.TongueOutParams.Blend.Duration);
        mEatOverlaySpeedMultiplierParameter.SetFloat(mPlayerAnimator, speedMultiplier);

        speedMultiplier = AnimationUtils.CalculateSpeedMultiplier(returnJawOverride, CurrentTongueParams.TongueOutParams.Blend.Duration);
        mEatJawOverrideSpeedMultiplierParameter.SetFloat(mPlayerAnimator, speedMultiplier);

        if (TongueReturnAKEvent.IsValid())
        {
            TongueReturnAKEvent.Post(gameObject);
        }
    }

    #endregion // State Updates.

    #region Animation Side Affect.

    /// <summary>
    /// Hands the item to PlayerThrow on the tongue joint, then sets its facing while the target is
    /// still stored. Clearing the target sets TongueGrabHasItem false, so it is set true again
    /// after the rumble.
    /// </summary>
    public void PickupItemTongue()
    {
        mPlayerThrow.PickupItem(mTargetGrabItem.Value.Item, TongueJoint);

        // The tongue values are static, so there is no need to set the facing direction every tick,
        // but rather once when the tongue succesfully grabs the item.
        mTargetGrabItem.Value.Item.SetFacingDirection(1);
        SetTargetGrabItem(null);

        MonoBehaviourSingleton<RumbleManager>.instance.Rumble(mPlayerLogic.PlayerId, AttachToTongueRumble);

        mPlayerAnimator.SetBool(sTongueGrabHasItemHash, true);
    }

    public void AttachToMouthJoint()
    {
        mPlayerThrow.AttatchToItemHook();
    }

    #endregion // Animation Side Affect.

    #region Animation Events.

    /// <summary>
    /// Guarded by the flag, so repeated calls from several state handlers subscribe only once.
    /// </summary>
    private void SubscribeToAnimStateExitEvent()
    {
        if (mSubscribedToAnimStateExitEvent)
        {
            return;
        }

        mObjectEventDispatcher.Subscribe(mOnAnimatorStateExitEvent);
        mSubscribedToAnimStateExitEvent = true;
    }

    private void UnsubscribeFromAnimStateExitEvent()
    {
        if (!mSubscribedToAnimStateExitEvent)
        {
            return;
        }

        mObjectEventDispatcher.Unsubscribe(mOnAnimatorStateExitEvent);
        mSubscribedToAnimStateExitEvent = false;
    }

    /// <summary>
    /// Acts only after a holding interrupt has dropped the subscription. It moves to TongueComplete
    /// and resubscribes, so the next overlay exit returns the tongue to None.
    /// </summary>
    private void OnThrowMouthClearEvent(PlayerThrow.ThrowMouthClearEvent obj)
    {
        if (!mSubscribedToAnimStateExitEvent)
        {
            SetTongueState(TongueState.TongueComplete);
            SubscribeToAnimStateExitEvent();
        }
    }

    /// <summary>
    /// Same recovery as the mouth clear handler, triggered when a throw begins instead.
    /// </summary>
    private void OnBeginThrowEvent(PlayerThrow.BeginThrowEvent obj)
    {
        if (!mSubscribedToAnimStateExitEvent)
        {
            SetTongueState(TongueState.TongueComplete);
            SubscribeToAnimStateExitEvent();
        }
    }

    /// <summary>
    /// Blocks CanEnterTonguePickup for ThrowItemRegrabDelay seconds after each throw.
    /// </summary>
    private void OnThrowEvent(PlayerThrow.ThrowEvent obj)
    {
        StartCoroutine(PerformItemRegrabDelay());
    }

    /// <summary>
    /// Only exits from the eat overlay layer count. TongueOut moves to TongueOutEnd; TongueReturn
    /// moves to TongueComplete or None depending on whether an item is held; TongueComplete moves
    /// to None; TongueExitAnim moves to TongueComplete.
    /// </summary>
    private void OnAnimatorStateExitEvent(AnimatorStateExitEvent eventParams)
    {
        if (eventParams.LayerIndex != mEatOverlayLayerIndex)
        {
            return;
        }

        switch (mTongueState)
        {
            case TongueState.TongueOut: SetTongueState(TongueState.TongueOutEnd); break;
            case TongueState.TongueReturn:
                if (mPlayerThrow.Item)
                {
                    SetTongueState(TongueState.TongueComplete);
                }
                else
                {
                    SetTongueState(TongueState.None);
                }
                break;
            case TongueState.TongueComplete: SetTongueState(TongueState.None); break;
            case TongueState.TongueExitAnim: SetTongueState(TongueState.TongueComplete); break;
        }
    }

    #endregion // Animation Events.

    #region Events.

    /// <summary>
    /// Any other dimension type leaves the current params unchanged. An override set through
    /// SetOverrideTongueParams still takes precedence.
    /// </summary>
    private void OnPlayerSetControlDimensionsEvent(PlayerSetControlDimensionsEvent eventParams)
    {
        switch (eventParams.ControlDimensions)
        {
            case PlayerSetControlDimensionsEvent.DimensionsType.Control2D: mTongueParams = TongueParams2D; break;
            case PlayerSetControlDimensionsEvent.DimensionsType.Control3D: mTongueParams = TongueParams3D; break;
        }
    }

    #endregion // Events.
}
