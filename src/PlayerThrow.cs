/*
 * Manages the one throwable item the player can hold: picking it up, keeping it scaled to the
 * head, and letting it go by throwing, dropping, consuming or a forced drop. Awake wires the event
 * subscriptions, and OnStartLevelEvent chooses the 2D or 3D picker and target detector. PickupItem
 * and Clear then switch those between picking and aiming. PickupItem records where the item came
 * from, and Throw, Drop, Consume and DoReset each end in Clear, which puts it back, dispatches the
 * release events and empties Item. In 2D a throw follows the move stick. In 3D the speed and
 * direction are solved so the arc reaches a tracked or default target.
 */
using System;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;

public class PlayerThrow : MonoBehaviour, IResettable {
    /// <summary>
    /// Animator parameter hashes are computed once. ClearAnimatorThrowFlags resets the three eat
    /// bools, and ThrowWithParams writes the look-angle float.
    /// </summary>
    private static readonly int sEatOverlayHash = Animator.StringToHash("EatAdditive");
    private static readonly int sEatOverlayNoTiltbackHash = Animator.StringToHash("EatAdditiveNoTiltback");
    private static readonly int sEatJawOverrideHash = Animator.StringToHash("JawOverride");
    private static readonly int sLookAngleThrowHash = Animator.StringToHash("LookAngleThrow");
    /// <summary>
    /// Awake copies this into mItemHook, which AttatchToItemHook uses and which
    /// Get3DThrowDirectionTo measures from when nothing is held.
    /// </summary>
    [FormerlySerializedAs("ItemHook")] public Transform ItemHookMouth;
    public Transform HeadScaleTransform;
    /// <summary>
    /// The held pickup, where null means empty hands. IsCarryingItem, IsPickingUp and IsReleasing
    /// read it, and Clear sets it back to null.
    /// </summary>
    public ThrowablePickup Item;
    public ArcProjectionComponent Projection;
    /// <summary>
    /// Layers hit by RaycastWallCheck for both the throw-start and the drop-position checks;
    /// trigger colliders are ignored.
    /// </summary>
    public LayerMask WallLayerMask;
    public SerialisedWwiseID PickupSound;
    public SerialisedWwiseID ThrowSound;
    public SerialisedWwiseID DropSound;

    [Header("2D Throw")] public ProjectileParams Params2D;
    public ProjectileParams Params2DThrowUp;


    [Space, Header("3D Throw")] public ProjectileParams Params3D;

    /// <summary>
    /// Fraction of the player's XZ speed added to Speed in a 2D throw.
    /// </summary>
    [Space]
    public float RetainedPlayerVelocityPercentage = .5f;

    /// <summary>
    /// Maps the distance from the throw position to the target onto the arc height passed to
    /// ProjectileUtils.GetInitialVelocity3D.
    /// </summary>
    public AnimationCurve ThrowHeightOverDistance;

    //EXPOSED PROPERTIES
    public float ThrowForwardDistance3D = 3;
    /// <summary>
    /// Seconds within which a Pickup press still counts for IsReleasing.
    /// </summary>
    public float ThrowReleasePressedRecentlyDuration = .2f;
    /// <summary>
    /// Added to the item position at the start of a 2D throw, with x mirrored by facing in
    /// Get2DThrowOffset. ThrowUpOffset replaces it while the carry throw behaviour is ThrowUp.
    /// </summary>
    public Vector3 ThrowOffset = new Vector3(1.25f, -0.5f, 0);
    public Vector3 ThrowUpOffset = new Vector3(0, 0, 0);
    /// <summary>
    /// Target used for 3D throws when the head tracker has no tracked item transform.
    /// </summary>
    public Transform ThrowableDefaultTarget3D;

    public DevBool DebugWallHit = false;
    public DevBool RefreshItemTransformAtRuntime = false;

    public TweenParams ThrownResetScaleParams;

    [SerializeField]
    ThrowablePicker m2DThrowablePicker;

    [SerializeField]
    ThrowablePicker m3DThrowablePicker;

    /// <summary>
    /// Assigned only in OnStartLevelEvent, so it is null before the first level start. PickupItem,
    /// ThrowWithParams, Clear and the drop paths use it without a null check.
    /// </summary>
    private ThrowablePicker mActivePicker;

    public ThrowablePicker Picker => mActivePicker;

    public ThrowablePicker ThrowablePicker2D
    {
        get { return m2DThrowablePicker; }
    }

    public ThrowablePicker ThrowablePicker3D
    {
        get { return m3DThrowablePicker; }
    }

    [SerializeField]
    ThrowableTargetDetector m2DThrowableTargetDetector;

    [SerializeField]
    ThrowableTargetDetector m3DThrowableTargetDetector;

    /// <summary>
    /// May be null for either dimension, which is why each use is guarded.
    /// </summary>
    ThrowableTargetDetector mActiveTargetDetector;

    public class ThrowablePickerActivatedEvent : EventParams {
        public ThrowablePicker ThrowablePicker;
        public ThrowableTargetDetector ThrowableTargetDetector;
    }

    Transform mItemHook;

    PlayerLogic mPlayerLogic = null;
    PlayerItemHeadTracker mPlayerItemHeadTracker;
    ObjectEventDispatcher mObjectEventDispatcher = null;

    /// <summary>
    /// Captured in PickupItem before attaching, so Clear can return the item to its old parent or
    /// scene.
    /// </summary>
    Scene mItemOriginalScene;
    Transform mItemOriginalParent;
    /// <summary>
    /// Held only while an item is carried. Its PreventReset is raised on pickup and lowered again
    /// in Clear.
    /// </summary>
    ResetPositionAtDistanceFromPlayer mItemResetPositionAtDistance;

    public class ThrowMouthClearEvent : EventParams {
    }

    /// <summary>
    /// Event instances are allocated once and reused for every dispatch, so listeners should not
    /// keep them.
    /// </summary>
    ThrowMouthClearEvent mThrowMouthClearEvent = new ThrowMouthClearEvent();

    public class BeginThrowEvent : EventParams {
    }

    BeginThrowEvent mBeginThrowEvent = new BeginThrowEvent();

    public class ThrowEvent : EventParams {
    }

    ThrowablePickerActivatedEvent mThrowablePickerActivatedEvent = new ThrowablePickerActivatedEvent();

    PlayerPickedUpItemEvent mPlayerPickedUpItemEvent = new PlayerPickedUpItemEvent();
    PlayerReleasedItemEvent mPlayerReleasedItemEvent = new PlayerReleasedItemEvent();

    /// <summary>
    /// Re-enables picking and releasing. If an item is held, it goes straight through Clear without
    /// drop or throw motion. The animator then snaps to the no-throw override state for the current
    /// control dimensions.
    /// </summary>
    public void DoReset() {
        PickingEnabled = true;
        ReleaseEnabled = true;

        if (Item)
            Clear();

        SetThrowAnimatorDimensions();
    }

    PlayerThrow.ThrowEvent mThrowEvent = new ThrowEvent();

    PlayerSetControlDimensionsEvent.DimensionsType mActiveControlDimensions;

    /// <summary>
    /// Unsubscribes before resetting, so only the first post-start event after Awake triggers
    /// DoReset.
    /// </summary>
    void OnPlayerLogicPostStartEvent(PlayerLogicPostStartEvent ev) {
        EventDispatcher<PlayerLogicPostStartEvent>.Unsubscribe(OnPlayerLogicPostStartEvent);
        DoReset();
    }

    /// <summary>
    /// Requires a PlayerLogic on the same object and caches its dispatcher and head tracker for
    /// later calls.
    /// </summary>
    void Awake() {
        mItemHook = ItemHookMouth;
        mPlayerLogic = this.GetComponentWithAssert<PlayerLogic>();
        mObjectEventDispatcher = mPlayerLogic.MyObjectEventDispatcher;

        mPlayerItemHeadTracker = mPlayerLogic.MyPlayerItemHeadTracker;

        // The shared pickup event carries this component to every listener.
        mPlayerPickedUpItemEvent.PlayerThrow = this;

        mPlayerLogic.MyObjectEventDispatcher.Subscribe<AttackedEvent>(OnPlayerAttackedEvent);
        mPlayerLogic.MyObjectEventDispatcher.Subscribe<PlayerSetControlDimensionsEvent>(
            OnPlayerSetControlDimensionsEvent);

        EventDispatcher<SceneLoaderBeginTasksEvent>.Subscribe(OnSceneLoaderBeginTasksEvent);
        EventDispatcher<StartLevelEvent>.Subscribe(OnStartLevelEvent);
        EventDispatcher<PlayerLogicPostStartEvent>.Subscribe(OnPlayerLogicPostStartEvent);
        EventDispatcher<Door.EnterDoorEvent>.Subscribe(OnEnterDoorEvent);
    }

    public bool PickingEnabled { get; set; }
    public bool ReleaseEnabled { get; set; }

    public bool IsCarryingItem() {
        return (Item != null);
    }

    /// <summary>
    /// FadeOutEnd and FadeOutStart are also removed because handlers subscribe to them during scene
    /// loads and door entries and may still be pending.
    /// </summary>
    public void OnDestroy() {
        mPlayerLogic.MyObjectEventDispatcher.Unsubscribe<AttackedEvent>(OnPlayerAttackedEvent);
        mPlayerLogic.MyObjectEventDispatcher.Unsubscribe<PlayerSetControlDimensionsEvent>(
            OnPlayerSetControlDimensionsEvent);

        EventDispatcher<SceneLoaderBeginTasksEvent>.Unsubscribe(OnSceneLoaderBeginTasksEvent);
        EventDispatcher<StartLevelEvent>.Unsubscribe(OnStartLevelEvent);
        EventDispatcher<PlayerLogicPostStartEvent>.Unsubscribe(OnPlayerLogicPostStartEvent);
        EventDispatcher<Door.EnterDoorEvent>.Unsubscribe(OnEnterDoorEvent);
        EventDispatcher<FadeOutEnd>.Unsubscribe(OnFadeOutEnd);
        EventDispatcher<FadeOutStart>.Unsubscribe(OnFadeOutStart);
    }

    /// <summary>
    /// Shared teardown for every release, and it expects Item to be set. Item is nulled only after
    /// the release events, so listeners still see the item as held.
    /// </summary>
    private void Clear() {
        // Detaches the pool callback so returning the released item to its pool no longer triggers
        // a drop.
        Item.PoolableGameObject.OnReturnedToPool -= OnThrowableReturnedToPool;

        if (mPlayerLogic.MyPlayerXFModels)
            ClearAnimatorThrowFlags();

        // Picking becomes possible again and the aiming detector is switched off, reversing what
        // PickupItem enabled.
        mActivePicker.enabled = true;

        if (mActiveTargetDetector)
            mActiveTargetDetector.enabled = false;

        if (mItemResetPositionAtDistance) {
            mItemResetPositionAtDistance.PreventReset = false;
            mItemResetPositionAtDistance = null;
        }

        // If the item should not go back to its recorded parent, it is unparented first, because
        // SceneManager.MoveGameObjectToScene only accepts root objects. Its start scale is
        // restored and it returns to the scene it was picked from.
        if (Item.ReparentWhenReleased && mItemOriginalParent) {
            Item.transform.SetParent(mItemOriginalParent);
        }
        else {
            Item.transform.SetParent(null);
            //Loose
            Item.ResetToStartScale();
            SceneManager.MoveGameObjectToScene(Item.gameObject, mItemOriginalScene);
        }

        EventDispatcher<PlayerReleasedItemEvent>.Dispatch(mPlayerReleasedItemEvent);
        Item.ObjectEventDispatcher.Dispatch(mPlayerReleasedItemEvent);
        mObjectEventDispatcher.Dispatch(mThrowMouthClearEvent);

        Item = null;
    }

    /// <summary>
    /// Returns false for a null pickup or when already carrying, so a second pickup never replaces
    /// the held one.
    /// </summary>
    public bool PickupItem(ThrowablePickup pickup, Transform attachToJoint) {
        if (!pickup)
            return false;

        if (IsCarryingItem())
            return false;

        // Parent and scene must be read before AttachToPlayer, which changes the parent.
        mItemOriginalParent = pickup.transform.parent;
        mItemOriginalScene = pickup.gameObject.scene;
        Item = pickup;
        Item.AttachToPlayer(attachToJoint);
        Item.Pickup();

        SetHeldItemToHeadScale();

        // If the pool reclaims the item while it is held, OnThrowableReturnedToPool drops it so
        // Item never points at a pooled object.
        Item.PoolableGameObject.OnReturnedToPool += OnThrowableReturnedToPool;

        mItemResetPositionAtDistance = Item.GetComponent<ResetPositionAtDistanceFromPlayer>();
        if (mItemResetPositionAtDistance)
            mItemResetPositionAtDistance.PreventReset = true;

        // Taken out of the picker's candidates so it is not offered again while in the mouth.
        Picker.RemoveItem(Item);

        if (PickupSound.IsValid())
            AudioEngine.PostEvent(PickupSound, gameObject);

        mActivePicker.enabled = false;

        // The detector aims using the held item's AttackType.
        if (mActiveTargetDetector) {
            mActiveTargetDetector.AttackType = Item.AttackType;
            mActiveTargetDetector.enabled = true;
        }

        //object for special event dispatching
        EventDispatcher<PlayerPickedUpItemEvent>.Dispatch(mPlayerPickedUpItemEvent);
        Item.ObjectEventDispatcher.Dispatch(mPlayerPickedUpItemEvent);
        mObjectEventDispatcher.Dispatch(mPlayerPickedUpItemEvent);

        return true;
    }

    public void AttatchToItemHook() {
        Item.AttachToPlayer(mItemHook);
    }

    /// <summary>
    /// Divides the head transform's override scale component-wise by the global head scale to get
    /// the head scale relative to the model. For example, a head at (1.5,1.5,1.5) with a global
    /// scale of (0.5,0.5,0.5) gives the item a scale of (3,3,3).
    /// </summary>
    void SetHeldItemToHeadScale()
    {
        if (!Item)
            return;

        Vector3 globalModelScale = mPlayerLogic.YookaHeadScale.Scale;

        Vector3 headScaleGlobal =
            mPlayerLogic.MyModelTransformScaleOverrider.GetScaleForTransform(HeadScaleTransform);

        headScaleGlobal = new Vector3(headScaleGlobal.x / globalModelScale.x,
                                      headScaleGlobal.y / globalModelScale.y,
                                      headScaleGlobal.z / globalModelScale.z);

        Item.SetScale(headScaleGlobal);
    }

    /// <summary>
    /// Does nothing when no current animator exists.
    /// </summary>
    private void ClearAnimatorThrowFlags() {
        Animator animatorCurrent = mPlayerLogic.MyPlayerXFModels.GetAnimatorCurrent();
        if (animatorCurrent) {
            animatorCurrent.SetBool(sEatOverlayHash, false);
            animatorCurrent.SetBool(sEatOverlayNoTiltbackHash, false);
            animatorCurrent.SetBool(sEatJawOverrideHash, false);
        }
    }

    /// <summary>
    /// Only resets the eat flags and announces the throw; the item stays held until Throw.
    /// </summary>
    public void BeginThrow() {
        ClearAnimatorThrowFlags();

        mObjectEventDispatcher.Dispatch(mBeginThrowEvent);
    }

    /// <summary>
    /// Ignored when empty-handed or while releasing is disabled. Otherwise it picks the 2D or 3D
    /// parameter set for the current scene.
    /// </summary>
    public void Throw(Vector3 dir, bool useThrowOffset = true) {
        if (!IsCarryingItem() || !ReleaseEnabled)
            return;

        ProjectileParams gameplayParams = GetWorldProjectileParams();
        ThrowWithParams(dir, gameplayParams, useThrowOffset);
    }

    /// <summary>
    /// Does not check IsCarryingItem or ReleaseEnabled itself, so direct callers must make sure an
    /// item is held.
    /// </summary>
    public void ThrowWithParams(Vector3 dir, ProjectileParams pParams, bool useThrowOffset = true) {
        Vector3 initialThrowPosition = GetInitialThrowPosition(useThrowOffset);
        if (WorldInfo.instance.IsScene2D) {
            //If 2D, stay within the same Z plane not caring about Y since the Camera is in fixed transition
            pParams.InitialDirection = dir;
            // For example, a player moving at 6 units/s in XZ with the default 0.5 adds 3 to
            // Speed.
            pParams.Speed += (mPlayerLogic.VelocityCache.GetVelocityXZ().magnitude * RetainedPlayerVelocityPercentage);
        }
        else {
            Transform trackedItemTransform = mPlayerItemHeadTracker.GetTrackedItemTransform();
            // In 3D, dir is ignored. Direction and speed are overwritten to hit the tracked item's
            // transform, or ThrowableDefaultTarget3D when nothing is tracked.
            CalculateHitTargetThrowParams(
                ref pParams, initialThrowPosition,
                trackedItemTransform ? trackedItemTransform.transform : ThrowableDefaultTarget3D
            );
        }

        Picker.RemoveItem(Item);

        Item.Throw(initialThrowPosition, pParams,
                                    true, true, true, true);
        SetItemThrowRotation();
        Item.StartResetMouthScaleUp(ThrownResetScaleParams);

        if (ThrowSound.IsValid())
            AudioEngine.PostEvent(ThrowSound, gameObject);

        // Records the head tracker's look angle in the animator for the throw pose.
        mPlayerLogic.MyPlayerXFModels.GetAnimatorCurrent().SetFloat(sLookAngleThrowHash, mPlayerLogic.MyPlayerItemHeadTracker.LookAngle);
        mObjectEventDispatcher.Dispatch(mThrowEvent);

        // Clear comes last so the item is still available for the rotation, scale reset and sound
        // above.
        Clear();
    }

    /// <summary>
    /// Interrupts the tongue first and places the item at a position clear of walls. It uses the
    /// same early-out rules as Throw.
    /// </summary>
    public void Drop(bool reenablePickup = true, bool reenablePhysics = true, bool reenableAnimator = true) {
        if (!IsCarryingItem() || !ReleaseEnabled)
            return;

        mPlayerLogic.MyPlayerTongue.InterruptTongue();

        Vector3 dropPosition = GetDropPosition();
        Item.Drop(dropPosition, reenablePickup, reenablePhysics, reenableAnimator);

        // When pickup is not re-enabled, the item is also taken out of the picker's candidates.
        if (!reenablePickup)
            Picker.RemoveItem(Item);

        Item.OnPlayerDropped();

        Clear();

        if (DropSound.IsValid())
            AudioEngine.PostEvent(DropSound, gameObject);
    }

    public void DropRetainPosition() {
        mPlayerLogic.MyPlayerAsk.DropHeldItemRetainPosition();
    }

    public void DropAndDestroyOffScreen() {
        if (!IsCarryingItem())
            return;

        // The item is kept in a local because the drop done through MyPlayerAsk is what releases
        // it. The local is then used to play its hit sound and either destroy or reset it.
        ThrowablePickup item = Item;

        mPlayerLogic.MyPlayerAsk.DropHeldItem();

        if (item.Projectile.AudioEventHit.IsValid())
            AudioEngine.PostEvent(item.Projectile.AudioEventHit, gameObject);

        if (item.Projectile.DestroysOnHit)
            item.Destroy();
        else
            item.ThrowablePickupReset.Reset();
    }

    /// <summary>
    /// Returns the item position plus the offset, unless a wall lies between the player and that
    /// point; then it returns the player position at the item's height. For example, facing right
    /// with the item at (0.5,1,0), the default offset gives (1.75,0.5,0). A wall at x=1 would make
    /// it return (0,1,0).
    /// </summary>
    Vector3 GetInitialThrowPosition(bool useOffset) {
        Vector3 offset = Vector3.zero;
        if (useOffset)
            offset = WorldInfo.instance.IsScene2D ? Get2DThrowOffset() : Get3DThrowOffset();

        Vector3 desiredPosition = Item.transform.position + offset;
        Vector3 rayToDesiredPosStart = transform.position;
        rayToDesiredPosStart.y = Item.transform.position.y;

        RaycastHit hit;
        if (RaycastWallCheck(rayToDesiredPosStart, desiredPosition, out hit))
            return rayToDesiredPosStart; //wall hit, just return a valid start
        return desiredPosition; //no wall hit, return desired position
    }

    /// <summary>
    /// The ray covers exactly the origin-to-target segment, so only walls between the two points
    /// count.
    /// </summary>
    bool RaycastWallCheck(Vector3 origin, Vector3 targetPos, out RaycastHit wallHit) {
        Vector3 direction = targetPos - origin;
        Ray ray = new Ray(origin, direction.normalized);
        wallHit = new RaycastHit();
        if (Physics.Raycast(ray, out wallHit, direction.magnitude, WallLayerMask,
                                  QueryTriggerInteraction.Ignore)) {
            return true;
        }

        return false;
    }

    Vector3 Get2DThrowOffset() {
        PlayerStateCarryCommon.ThrowBehaviour throwBehaviour = mPlayerLogic.States.Common.CommonCarry.GetCurrentThrowBehaviour();

        float throwDirSign = mPlayerLogic.Rotate.GetSignOfFacedDirection2DInX();

        Vector3 initialOffset = (throwBehaviour == PlayerStateCarryCommon.ThrowBehaviour.ThrowUp ? ThrowUpOffset : ThrowOffset);
        // Facing left turns x 1.25 into -1.25; y and z are unchanged.
        initialOffset.x *= throwDirSign;

        return initialOffset;
    }

    Vector3 Get3DThrowOffset() {
        return Vector3.zero;
    }

    /// <summary>
    /// Keeps the item's position unless a wall lies between a point 1 unit above the player and the
    /// item at that height. In that case the drop moves to the player's x and z. The y value is
    /// then clamped to the ground, and raised onto any surface found in a 3-unit downward ray.
    /// </summary>
    Vector3 GetDropPosition() {
        Vector3 desiredPosition = Item.transform.position;
        Vector3 itemPositionRayStart = transform.position + Vector3.up;
        Vector3 dropposition = desiredPosition;
        dropposition.y = itemPositionRayStart.y;

        RaycastHit hit;
        if (RaycastWallCheck(itemPositionRayStart, dropposition, out hit))
            desiredPosition = new Vector3(transform.position.x, desiredPosition.y, transform.position.z);

        // For example, an item at y 1.2 over ground at y 0 with a step hit at y 0.3 ends at y 0.3.
        Vector3 finalDropPosition = desiredPosition;
        //ground clamp the from of the Y (not the up)
        if (mPlayerLogic.Ground.IsGrounded)
            finalDropPosition.y = mPlayerLogic.Ground.GroundPosition.y;

        //raycast down to make sure we're not clipping into the ground
        itemPositionRayStart = desiredPosition + Vector3.up;
        dropposition = itemPositionRayStart + (-Vector3.up * 3.0f);
        if (RaycastWallCheck(itemPositionRayStart, dropposition, out hit))
            finalDropPosition.y = Mathf.Max(finalDropPosition.y, hit.point.y);

        return finalDropPosition;
    }

    /// <summary>
    /// In 2D, negative y comes only from a purely downward stick, because any horizontal input
    /// zeroes y.
    /// </summary>
    public bool IsDropping() {
        //use a previous controller cached version
        return (GetThrowDirection().y < 0f);
    }

    public bool IsReleasing() {
        return ReleaseEnabled && Item != null && (mPlayerLogic.InputStore.Pickup.IsPressedDownRecently(ThrowReleasePressedRecentlyDuration));
    }

    /// <summary>
    /// Passing false asks only whether picking is allowed, without requiring the Pickup button.
    /// </summary>
    public bool IsPickingUp(bool checkInput = true) {
        if (checkInput && !mPlayerLogic.InputStore.Pickup.isPressedDown)
            return false;

        return (PickingEnabled && Item == null);
    }

    /// <summary>
    /// True when x is within Mathf.Epsilon of zero. In 2D that happens only for purely vertical
    /// stick input, including straight down.
    /// </summary>
    public bool IsThrowingUp() {
        return !(Mathf.Abs(GetThrowDirection().x) > Mathf.Epsilon);
    }

    //special version for if we need to throw lobbed
    public Vector3 GetThrowDirectionTo(Transform target) {
        if (!WorldInfo.instance.IsScene2D)
            return Get3DThrowDirectionTo(target);

        return GetThrowDirection();
    }

    public Vector3 GetThrowDirection()
    {
        if (WorldInfo.instance.IsScene2D)
            return Get2DThrowDirection();
        return Get3DThrowDirection();
    }

    /// <summary>
    /// Maps camera-adjusted stick XZ onto the XY plane. When y ends up zero, the parameter
    /// direction is added, and x is forced to the facing sign if its magnitude is below 1. With no
    /// input, a (0.5,0.5,0) parameter direction and facing right, this gives (1,0.5), which
    /// normalizes to about (0.894,0.447).
    /// </summary>
    Vector3 Get2DThrowDirection()
    {
        float currentEulerY = transform.forward.x;
        // Mathf.Sign returns 1 for 0, so facing exactly along z counts as right.
        float facingYAxisSign = Mathf.Sign(currentEulerY);

        var cameraRelativeVector = mPlayerLogic.InputStore.MoveStick.InputVectorXZCameraAdjusted;
        Vector3 throwDirection = new Vector3(cameraRelativeVector.x, cameraRelativeVector.z, 0);

        // if we're pushing left/right, lets generate our vertical directionality for the throw based on yooka's initial proj params
        if (throwDirection.x != 0)
        {
            throwDirection.y = 0;
        }

        // if we're only throwing along x,
        // apply the projectile params initial direction so that actual projectiles with some Y-Axis skew interpret the dir correctly if the controls demand it
        if (throwDirection.y == 0)
        {
            throwDirection += Get2DThrowParams().InitialDirection;

            if (Mathf.Abs(throwDirection.x) < 1)
                throwDirection.x = facingYAxisSign;
        }

        // Normalize the input direction (for joystick / key combos)
        throwDirection.Normalize();

        return throwDirection;
    }

    ProjectileParams Get2DThrowParams() {
        PlayerStateCarryCommon.ThrowBehaviour throwBehaviour =
            mPlayerLogic.States.Common.CommonCarry.GetCurrentThrowBehaviour();

        return (throwBehaviour == PlayerStateCarryCommon.ThrowBehaviour.ThrowUp) ? Params2DThrowUp : Params2D;
    }

    ProjectileParams Get3DThrowParams()
    {
        return Params3D;
    }

    /// <summary>
    /// Measures from the hook when nothing is held. The direction is flattened to XZ and
    /// normalized, then the 3D parameter direction is added, so the result is not unit length.
    /// </summary>
    Vector3 Get3DThrowDirectionTo(Transform target) {
        Transform itemTransform = (Item == false) ? mItemHook : Item.transform;
        Vector3 dirToTarget = target.position - itemTransform.position;
        dirToTarget.y = 0;
        dirToTarget.Normalize();

        return dirToTarget + Params3D.InitialDirection;
    }

    Vector3 Get3DThrowDirection() {
        Vector3 throwDirection = transform.forward + Params3D.InitialDirection;

        return throwDirection;
    }

    /// <summary>
    /// With a pickup given, it acts only if that is the held item. With none given, it destroys
    /// whatever is held, so an item must be carried.
    /// </summary>
    public void Consume(ThrowablePickup specificPickup = null) {
        if (specificPickup != null) {
            if (Item != specificPickup)
                return;
        }

        Item.Destroy();
        Clear();
    }

    /// <summary>
    /// Damage while swimming underwater is ignored. Any positive damage interrupts the tongue and
    /// drops the held item.
    /// </summary>
    void OnPlayerAttackedEvent(AttackedEvent ev){
        if (mPlayerLogic.MyPlayerAsk.IsSwimmingUnderwater())
            return;

        if (ev.AttackHitInfo.AttackData.Damage > 0) {
            mPlayerLogic.MyPlayerTongue.InterruptTongue();
            if (Item) {
                // Kept in a local because Drop clears Item before OnAttacked and RemoveItem run.
                ThrowablePickup item = Item;

                Drop();
                item.OnAttacked();
                Picker.RemoveItem(item);
            }
        }
    }

    void OnPlayerSetControlDimensionsEvent(PlayerSetControlDimensionsEvent obj) {
        mActiveControlDimensions = obj.ControlDimensions;

        SetThrowAnimatorDimensions();
    }

    /// <summary>
    /// Crossfades with zero duration, so the switch is instant. Dimension values other than
    /// Control2D and Control3D leave the animator unchanged.
    /// </summary>
    void SetThrowAnimatorDimensions() {
        switch (mActiveControlDimensions) {
            case PlayerSetControlDimensionsEvent.DimensionsType.Control2D:
                mPlayerLogic.Transition.CrossFadeInFixedTime(PlayerAnimationHash.AnimatorState2DThrowOverrideNone, 0f, 0f);
                break;

            case PlayerSetControlDimensionsEvent.DimensionsType.Control3D:
                mPlayerLogic.Transition.CrossFadeInFixedTime(PlayerAnimationHash.AnimatorState3DThrowOverrideNone, 0f, 0f);
                break;
        }
    }

    void OnThrowableReturnedToPool(PoolableGameObject poolableObject) {
        // The dropped item gets neither pickup nor physics back; only its animator is re-enabled.
        Drop(false, false, true);
        poolableObject.OnReturnedToPool -= OnThrowableReturnedToPool;
    }

    void SetItemThrowRotation() {
        // Only 2D throws set a facing, using the sign of the player's target direction.
        if (WorldInfo.instance.IsScene2D)
            Item.SetFacingDirection(mPlayerLogic.Rotate.GetSignOfTargetDirection2DInX());
    }

    ProjectileParams GetWorldProjectileParams() {
        return WorldInfo.instance.IsScene2D
            ? Get2DThrowParams()
            : Get3DThrowParams();
    }
    /// <summary>
    ///  Calculate the InitialDirection and Speed params based on required position to hit and position we're throwing from
    ///  Redundant Vertical initial dir should be handled by AnimationCurve as, respective to the difference of origin and target,
    ///  this should produce the required power in our velocity to clear the vertical distance difference
    /// </summary>
    void CalculateHitTargetThrowParams(ref ProjectileParams projectileParams, Vector3 throwPosition, Transform target) {
        // Vector3.Distance measures full 3D distance, including any height difference, before the
        // curve lookup.
        float distXZ = Vector3.Distance(throwPosition, target.position);

        float height = ThrowHeightOverDistance.Evaluate(distXZ);

        Vector3 velocity = ProjectileUtils.GetInitialVelocity3D(
            throwPosition, target.position, projectileParams.Gravity,
            height);
        // The solved velocity is split into a unit direction and a speed, which Item.Throw
        // receives through the parameters.
        float speed = velocity.magnitude;
        projectileParams.InitialDirection =
                velocity.normalized;
        projectileParams.Speed = speed;
    }

    /// <summary>
    /// Each scene-load start arms a one-shot FadeOutEnd handler, which unsubscribes itself when it
    /// runs.
    /// </summary>
    void OnSceneLoaderBeginTasksEvent(SceneLoaderBeginTasksEvent ev) {
        EventDispatcher<FadeOutEnd>.Subscribe(OnFadeOutEnd);
    }

    /// <summary>
    /// Only 3D door entries arm the fade-out drop.
    /// </summary>
    void OnEnterDoorEvent(Door.EnterDoorEvent ev) {
        if (!WorldInfo.instance.IsScene2D)
            EventDispatcher<FadeOutStart>.Subscribe(OnFadeOutStart);
    }

    void OnFadeOutStart(FadeOutStart ev) {
        EventDispatcher<FadeOutStart>.Unsubscribe(OnFadeOutStart);

        ForceDropItem();
    }

    void OnFadeOutEnd(FadeOutEnd ev) {
        EventDispatcher<FadeOutEnd>.Unsubscribe(OnFadeOutEnd);

        if (Item) {
            // The item is held in a local across the drop so its projectile can still run
            // BeginStopThrowable at the player's position.
            ThrowablePickup item = Item;
            ForceDropItem();
            MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(
                                                    item.Projectile.BeginStopThrowable(
                                                        this.transform.position));
        }
    }

    void ForceDropItem() {
        if (Item)
            mPlayerLogic.MyPlayerAsk.DropHeldItem();
    }

    /// <summary>
    /// Enables only the picker that matches the scene's dimension and disables both detectors until
    /// the next pickup. It then records the active pair and announces it on the player's
    /// dispatcher.
    /// </summary>
    void OnStartLevelEvent(StartLevelEvent eventParams) {
        bool is2d = WorldInfo.instance.IsScene2D;

        m2DThrowablePicker.enabled = is2d;
        m3DThrowablePicker.enabled = !is2d;

        mActivePicker = (is2d) ? m2DThrowablePicker : m3DThrowablePicker;

        if (m2DThrowableTargetDetector)
            m2DThrowableTargetDetector.enabled = false;
        if (m3DThrowableTargetDetector)
            m3DThrowableTargetDetector.enabled = false;

        mActiveTargetDetector = (is2d) ? m2DThrowableTargetDetector : m3DThrowableTargetDetector;

        mThrowablePickerActivatedEvent.ThrowablePicker = mActivePicker;
        mThrowablePickerActivatedEvent.ThrowableTargetDetector = mActiveTargetDetector;
        mPlayerLogic.MyObjectEventDispatcher.Dispatch(mThrowablePickerActivatedEvent);
    }
}
