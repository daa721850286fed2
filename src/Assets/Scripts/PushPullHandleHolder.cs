/*
 * Runs a pushable, pullable block as a state machine that decides when it rests, is grabbed,
 * falls, lands, snaps to a spot, rides a rotating platform, is pushed by wind or is held for a
 * cutscene. Trigger senders call the OnTriggerEnterEvent and OnTriggerExitEvent overloads, which
 * fill the lists of ground contacts, snap triggers and platform triggers that SetState reads.
 * Outside requests go through TrySetGrabbableState, which refuses some moves, while internal steps
 * call SetState directly. Awake must run first, since it fills the collider and handle arrays and
 * enters NotGrabbed. Update and FixedUpdate only matter while the component is enabled, which
 * SetState turns on just for Falling, PreGrounded and ExternalForceEnding.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Awake fetches each of these with asserting lookups, so they must be on the same object.
/// </summary>
[RequireComponent(typeof(ObjectEventDispatcher))]
[RequireComponent(typeof(RigidbodyMover))]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(SimpleTweenerFixedUpdate))]
public class PushPullHandleHolder : MonoBehaviour,
                                    IResettable,
                                    ITriggerEventReceiver<PushPullHandleHolderGroundCheckTriggerEventSender, PushPullHandleHolder>,
                                    ITriggerEventReceiver<PushPullHandleHolderHandleTriggerEventSender, PushPullHandleHolder>,
                                    ITriggerEventReceiver<PushPullHandleHolderSnapToPositionTriggerEventSender, PushPullHandleHolder>,
                                    ITriggerEventReceiver<PushPullHandleHolderSnapToPositionOccupierTriggerEventSender, PushPullHandleHolder>,
                                    ITriggerEventReceiver<PushPullHandleHolderRotatingPlatformTriggerEventSender, PushPullHandleHolder>
{
	#region public fields
	#region Developer
	//---Developer---/
    public DevBool IsDrawingHandlesEnabled;
    public DevBool IsLoggingTriggerEnterExit;
    public DevBool IsLoggingStateChange;
	#endregion Developer
	//---Unity---/
	#endregion public fields
	#region non public fields
	//---Private---/
    private States mState = States.None;
    /// <summary>
    /// When resting or pushed, the block may move on every axis but never tips over.
    /// </summary>
    const RigidbodyConstraints mRigidbodyConstraintsWhenGrabbable = RigidbodyConstraints.FreezeRotation;

    /// <summary>
    /// While falling, X and Z are also frozen, so the block drops straight down and cannot slide
    /// off a ledge sideways.
    /// </summary>
    const RigidbodyConstraints mRigidbodyConstraintsWhenFalling = RigidbodyConstraints.FreezePositionX | 
                                                                  RigidbodyConstraints.FreezePositionZ | 
                                                                  RigidbodyConstraints.FreezeRotation;

    const RigidbodyConstraints mRigidbodyConstraintsWhenGrabbed = RigidbodyConstraints.FreezeRotation;

    /// <summary>
    /// Zero means no constraints; these states make the body kinematic anyway.
    /// </summary>
    const RigidbodyConstraints mRigidbodyConstraintsWhenOnRotatingPlatform = 0;

    const RigidbodyConstraints mRigidbodyConstraintsDuringCutscene = 0;

    public Transform HandlesParent;
    /// <summary>
    /// Used when the block is not falling. ToggleFallingGroundColliders keeps exactly one of this
    /// and FallingGroundTrigger active.
    /// </summary>
    public PushPullHandleHolderGroundCheckTriggerEventSender GroundTrigger;
    public PushPullHandleHolderGroundCheckTriggerEventSender FallingGroundTrigger;
    private ObjectEventDispatcher mObjectEventDispatcher;

    private Rigidbody mRigidbody;
    private FixedJoint mFixedJoint;
    /// <summary>
    /// Objects reported as ground. An empty list means not grounded. Entries are added per trigger
    /// enter with no duplicate check, so one object can appear more than once and each exit removes
    /// one copy.
    /// </summary>
    private List<GameObject> mGroundContacts = new List<GameObject>(5);
    /// <summary>
    /// Kept so that ClearGroundContacts can unsubscribe from every notifier it subscribed to.
    /// </summary>
    private List<OnDisableNotifier> mGroundContactDisableNotifiers = new List<OnDisableNotifier>();
    /// <summary>
    /// Cached in Awake so that unsubscribe calls pass a delegate equal to the one subscribed.
    /// Delegates to the same method on the same target compare equal.
    /// </summary>
    private System.Action<OnDisableNotifier> mOnGroundContactDisabled;
    private List<PushPullHandleHolderSnapToPositionTrigger> mSnapToPositionTriggers = new List<PushPullHandleHolderSnapToPositionTrigger>();

    private List<PushPullHandleHolderRotatingPlatformTrigger> mRotatingPlatformsTriggers = new List<PushPullHandleHolderRotatingPlatformTrigger>();
    /// <summary>
    /// Set only while in OnRotatingPlaform and cleared on leaving it. TrySetGrabbableState asks it
    /// to release before a grab.
    /// </summary>
    private PushPullHandleHolderRotatingPlatformTrigger mCurrentRotatingPlatformTrigger;

    private SimpleTweenerFixedUpdate mSimpleTweenerFixedUpdate;
    private RigidbodyMover mRigidbodyMover;
    /// <summary>
    /// Written to the joint's massScale by SetFixedJointMassScale. The value becomes 30 while a
    /// ground rigidbody mover is moving the block.
    /// </summary>
    private const float mFixedJointDefaultMassScale = 1f;
    private const float mFixedJointGroundRigidbodyMoverMassScale = 30f;
    private bool mMovedByGroundRigidbodyMover = false;

    /// <summary>
    /// These three arrays run in parallel and are indexed by handle index, in the order Awake found
    /// the handle senders under HandlesParent.
    /// </summary>
    private GameObject[] mHandleGameObjects;
    private BoxCollider[] mHandleBoxColliders;
    private StartConversationOnTriggerEnter[] mHandleGrabPrompts;

    /// <summary>
    /// Non-trigger colliders of this object and its children. The sphere and capsule ones are
    /// switched off while falling, so only the others touch the ground.
    /// </summary>
    private List<Collider> mColliders = new List<Collider>();
    private List<SphereCollider> mSphereColliders = new List<SphereCollider>();
    private List<CapsuleCollider> mCapsuleColliders = new List<CapsuleCollider>();

    /// <summary>
    /// Stops a second snap until the block has been grabbed again. The Grabbed entry clears it.
    /// </summary>
    private bool mSnappedToPosition = false;
    /// <summary>
    /// Set while ToggleFallingGroundColliders runs, so OnGroundCheckGameObjectEnabled ignores the
    /// trigger enabling that it causes.
    /// </summary>
    private bool mTogglingGroundColliders = false;
    /// <summary>
    /// Wind pushing ends 0.2 seconds after leaving the tunnel. Update counts this down.
    /// </summary>
    private Timer mExternalForceEndTimer = new Timer{TimeLimit = 0.2f};
	#endregion
	#region public methods
	///////////////////////////
	//---Public Methods---/
    public struct HandleInfoSpec
    {
        /// <summary>
        /// Stays valid only while this object exists, since every calculation reads its transform.
        /// </summary>
        GameObject mGrabbableObject;
        Vector3 mOffsetFromGrabbableObjectToGrabbersPosition;

        public Vector3 HandleOffset { get { return mOffsetFromGrabbableObjectToGrabbersPosition; } }

        /// <summary>
        /// Called by GetPushPullHandleInfo with a flat offset from the holder's pivot to where the
        /// grabber should stand.
        /// </summary>
        public void Setup(GameObject grabbableObject, Vector3 offsetFromGrabbableObjectToGrabbersPosition)
        {
            mGrabbableObject = grabbableObject;
            mOffsetFromGrabbableObjectToGrabbersPosition = offsetFromGrabbableObjectToGrabbersPosition;
        }

        /// <summary>
        /// The offset is added in world axes and is not rotated, so it is only correct until the
        /// block turns.
        /// </summary>
        public Vector3 CalculateGrabbersPosition()
        {
            return mGrabbableObject.transform.position + mOffsetFromGrabbableObjectToGrabbersPosition;
        }

        /// <summary>
        /// Faces the grabber toward the block. For example, offset (1.5,0,0) gives
        /// LookRotation(-1.5,0,0), which is a yaw of 270; offset (0,0,-2) gives a yaw of 0.
        /// </summary>
        public float CalculateGrabbersYawRotationDeg()
        {
            return Quaternion.LookRotation(-mOffsetFromGrabbableObjectToGrabbersPosition).eulerAngles.y;
        }
    }

    private enum States
    {
        None,
        NotGrabbed,
        Grabbed,
        Falling,
        PreGrounded,
        ExternalForce,
        ExternalForceEnding,
        SnapToPosition,
        OnRotatingPlaform,
        Cutscene,
    }

    /// <summary>
    /// Gate for requested changes, returning true only when SetState ran. Cutscene and
    /// ExternalForceEnding refuse everything, ExternalForce only lets Falling through, and
    /// SnapToPosition is never reachable from here. NotGrabbed is refused while falling with no
    /// ground. Grabbed from a platform needs the platform to release the block first. Any other
    /// state, such as PreGrounded, passes straight through.
    /// </summary>
    bool TrySetGrabbableState(States newState)
    {
        if (mState == States.Cutscene)
            return false;

        if (newState == States.SnapToPosition)
        {
            return false;
        }

        if ( (mState == States.ExternalForce && newState != States.Falling) || mState == States.ExternalForceEnding )
        {
            return false;
        }

        switch (newState)
        {
            case States.NotGrabbed:
                if (mState == States.Falling && mGroundContacts.Count == 0)
                {
                    return false;
                }
                break;
            case States.Grabbed:
                if (mState == States.OnRotatingPlaform)
                {
                    if (!mCurrentRotatingPlatformTrigger.DetachFromRotatingPlatform(this))
                    {
                        return false;
                    }
                }
                break;
            case States.Falling:
                break;
        }

        SetState(newState);
        return true;
    }

    /// <summary>
    /// Runs the exit step for the current state, then the entry step for the new one, then records
    /// it. There are no guards here, so callers decide whether a change is allowed. A NotGrabbed
    /// entry may hand off to SnapToPosition or OnRotatingPlaform through a nested call and return
    /// early, leaving mState to that call.
    /// </summary>
    void SetState(States newState)
    {
        switch (mState)
        {
            case States.NotGrabbed:
                mRigidbody.isKinematic = false;
                break;
            case States.Grabbed:
                mRigidbody.velocity = Vector3.zero;
                break;
            case States.Falling:
                // Re-entering Falling is a no-op, so ground contacts are not cleared again and the
                // entry step does not rerun.
                if (newState == States.Falling)
                    return;
                // Undoes the falling setup. Disabling here comes before the entry step, so a move
                // to PreGrounded turns the component back on afterwards.
                mRigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
                for (int i = 0; i < mSphereColliders.Count; ++i)
                {
                    mSphereColliders[i].gameObject.SetActive(true);
                }

                for (int i = 0; i < mCapsuleColliders.Count; ++i)
                {
                    mCapsuleColliders[i].gameObject.SetActive(true);
                }
                enabled = false;
                break;
            case States.PreGrounded:
                // Swaps back to the normal ground trigger, which clears the contact list.
                // GroundTrigger then repopulates it as physics reports overlaps.
                mRigidbody.isKinematic = true;
                ToggleFallingGroundColliders(false);
                enabled = false;
                break;
            case States.ExternalForce:
                break;
            case States.ExternalForceEnding:
                break;
            case States.SnapToPosition:
                mRigidbody.isKinematic = false;
                break;
            case States.OnRotatingPlaform:
                mCurrentRotatingPlatformTrigger = null;
                mRigidbody.isKinematic = false;
                mRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
                break;
            
        }

        switch (newState)
        {
            case States.NotGrabbed:
                EnableInputPrompts(true);
                // Kinematic at rest, so pushes from other bodies do not move it.
                mRigidbody.isKinematic = true;
                // A snap is tried only once per release, and only the first trigger that accepts
                // is used. If snap triggers exist but none accepts, the platform check below is
                // skipped.
                if (mSnappedToPosition == false && mSnapToPositionTriggers.Count > 0)
                {
                    for (int i = 0; i < mSnapToPositionTriggers.Count; ++i)
                    {
                        if (mSnapToPositionTriggers[i].CanSnapToPosition(this))
                        {
                            // Turns the trigger's world position into this object's local space.
                            // When parented, it rotates that by the local yaw to express it in the
                            // parent's axes, ignoring pitch and roll. The result is given to the
                            // tweener as its target.
                            Vector3 localPos = mSnapToPositionTriggers[i].transform.position;
                            localPos = transform.InverseTransformPoint(localPos);
                            if (transform.parent != null )
                            {
                                localPos = Quaternion.Euler(new Vector3(0f, transform.localEulerAngles.y, 0f)) * localPos;
                            }
                            mSimpleTweenerFixedUpdate.Target = localPos;
                            SetState(States.SnapToPosition);
                            return;
                        }
                    }
                }
                else if (mRotatingPlatformsTriggers.Count > 0)
                {
                    SetState(States.OnRotatingPlaform);
                    return;
                }
                break;
            case States.Grabbed:
                mRigidbody.velocity = Vector3.zero;
                mRigidbody.constraints = mRigidbodyConstraintsWhenGrabbed;
                // Lets the block snap again after this grab ends.
                mSnappedToPosition = false;
                EnableInputPrompts(false);
                break;
            case States.Falling:
                mRigidbody.constraints = mRigidbodyConstraintsWhenFalling;
                // Continuous detection keeps a fast drop from passing through thin ground.
                mRigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
                mRigidbody.isKinematic = false;
                for (int i = 0; i < mSphereColliders.Count; ++i)
                {
                    mSphereColliders[i].gameObject.SetActive(false);
                }

                for (int i = 0; i < mCapsuleColliders.Count; ++i)
                {
                    mCapsuleColliders[i].gameObject.SetActive(false);
                }
                // Swaps to the falling ground trigger, which empties the contact list, so landing
                // is judged only on contacts made while falling.
                ToggleFallingGroundColliders(true);
                enabled = true;
                break;
            case States.PreGrounded:
                // Lasts one physics step. FixedUpdate then picks NotGrabbed or Falling.
                mRigidbody.isKinematic = false;
                enabled = true;
                break;
            case States.ExternalForce:
                mRigidbody.constraints = mRigidbodyConstraintsWhenGrabbable;
                // Dropping the joint releases any grabber, so the wind moves the block alone.
                DetatchFixedJoint();
                break;
            case States.ExternalForceEnding:
                mExternalForceEndTimer.ResetAndStartTimer();
                enabled = true;
                break;
            case States.SnapToPosition:
                // Kinematic, so the tween moves it without physics. The tween's finish event
                // reaches OnSnapToPositionFinish.
                mRigidbody.isKinematic = true;
                mSnappedToPosition = true;
                mSimpleTweenerFixedUpdate.InitialiseTween();
                mSimpleTweenerFixedUpdate.enabled = true;
                break;
            case States.OnRotatingPlaform:
                mRigidbody.isKinematic = true;
                mRigidbody.constraints = mRigidbodyConstraintsWhenOnRotatingPlatform;
                mRigidbody.interpolation = RigidbodyInterpolation.None;
                // Always attaches to the first platform trigger in the list.
                mCurrentRotatingPlatformTrigger = mRotatingPlatformsTriggers[0];
                if (!mCurrentRotatingPlatformTrigger.IsAttachedToRotatingPlatform(this))
                {
                    mCurrentRotatingPlatformTrigger.AttachToRotatingPlatform(this);
                }
                break;
            case States.Cutscene:
                // Only EndCutsceneState leaves this state, since TrySetGrabbableState refuses
                // every change from it.
                mRigidbody.isKinematic = true;
                mRigidbody.constraints = mRigidbodyConstraintsDuringCutscene;
                break;
        }

        mState = newState;
    }

    public Rigidbody Rigidbody
    {
        get { return mRigidbody; }
    }
	///////////////////////////
	#endregion
	#region non public methods
	//---MonoBehaviour Methods---/
	//---Private---/
    void Awake()
    {
        mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        mRigidbody = this.GetComponentWithAssert<Rigidbody>();

        // Passing true includes inactive children, so colliders that start switched off are
        // collected too.
        Collider[] colliders = GetComponentsInChildren<Collider>(true);
        for (int i = 0; i < colliders.Length; ++i)
        {
            if (colliders[i].isTrigger)
                continue;
            mColliders.Add(colliders[i]);
            if (colliders[i] is SphereCollider)
            {
                mSphereColliders.Add(colliders[i] as SphereCollider);
                continue;
            }

            if (colliders[i] is CapsuleCollider)
            {
                mCapsuleColliders.Add(colliders[i] as CapsuleCollider);
                continue;
            }
        }

        mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
        mSimpleTweenerFixedUpdate = this.GetComponentWithAssert<SimpleTweenerFixedUpdate>();
        // Kept off until a snap starts it.
        mSimpleTweenerFixedUpdate.enabled = false;

        // Starts with the normal ground trigger active and the falling one off.
        ToggleFallingGroundColliders(false);

        mOnGroundContactDisabled = OnGroundContactDisabled;

        // This call finds only active handle senders, and BoxCollider lookups may give null if a
        // handle has none.
        PushPullHandleHolderHandleTriggerEventSender[] handles = HandlesParent.GetComponentsInChildren<PushPullHandleHolderHandleTriggerEventSender>();
        mHandleGameObjects = new GameObject[handles.Length];
        mHandleBoxColliders = new BoxCollider[handles.Length];
        mHandleGrabPrompts = new StartConversationOnTriggerEnter[handles.Length];
        for (int i = 0; i < handles.Length; ++i)
        {
            mHandleGameObjects[i] = handles[i].gameObject;
            mHandleBoxColliders[i] = mHandleGameObjects[i].GetComponent<BoxCollider>();
            mHandleGrabPrompts[i] = handles[i].GetComponentInChildrenWithAssert<StartConversationOnTriggerEnter>(false);
        }

        mState = States.None;
        // With no lists filled yet, this only makes the body kinematic and shows the prompts.
        SetState(States.NotGrabbed);

        mObjectEventDispatcher.Subscribe<GroundRigidbodyMoverEnter>(OnGroundRigidbodyMoverEnter);
        mObjectEventDispatcher.Subscribe<GroundRigidbodyMoverExit>(OnGroundRigidbodyMoverExit);
        mObjectEventDispatcher.Subscribe<EnterWindTunnelEvent>(OnEnterWindTunnelEvent);
        mObjectEventDispatcher.Subscribe<ExitWindTunnelEvent>(OnExitWindTunnelEvent);
        mObjectEventDispatcher.Subscribe<SimpleTweenerTweenFinishEvent>(OnSnapToPositionFinish);

        // Update and FixedUpdate stay off until a state needs them.
        enabled = false;
    }

    /// <summary>
    /// Skipped while paused. Because SetState and Update set enabled to false, this also runs
    /// during those state changes whenever the component was enabled. The handle index -1 passes no
    /// particular handle to the player code.
    /// </summary>
    void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        TrySetGrabbableState(States.NotGrabbed);
        SetAvailableToPlayerEnable(false, -1);
    }

    /// <summary>
    /// Mirrors the five subscriptions made in Awake.
    /// </summary>
    void OnDestroy()
    {
        mObjectEventDispatcher.Unsubscribe<EnterWindTunnelEvent>(OnEnterWindTunnelEvent);
        mObjectEventDispatcher.Unsubscribe<ExitWindTunnelEvent>(OnExitWindTunnelEvent);
        mObjectEventDispatcher.Unsubscribe<GroundRigidbodyMoverEnter>(OnGroundRigidbodyMoverEnter);
        mObjectEventDispatcher.Unsubscribe<GroundRigidbodyMoverExit>(OnGroundRigidbodyMoverExit);
        mObjectEventDispatcher.Unsubscribe<SimpleTweenerTweenFinishEvent>(OnSnapToPositionFinish);
    }

    void Update()
    {
        if (mState == States.ExternalForceEnding)
        {
            if (mExternalForceEndTimer.Update())
            {
                // Calls SetState directly, because TrySetGrabbableState refuses every change from
                // ExternalForceEnding.
                SetState(States.NotGrabbed);
                enabled = false;
            }
        }
    }

    void FixedUpdate()
    {
        switch (mState)
        {
            case States.Falling:
                // Lands only when touching ground and fully stopped. OnCollisionEnter gives a
                // quicker path.
                if (mGroundContacts.Count > 0 && mRigidbody.velocity.IsZero())
                    SetState(States.PreGrounded);
                break;
            case States.PreGrounded:
                // A single-step check: ground still present means rest, otherwise the block falls
                // again.
                if (mGroundContacts.Count > 0)
                    SetState(States.NotGrabbed);
                else
                    SetState(States.Falling);
                break;
        }
    }

    public void SetCutsceneState()
    {
        SetState(States.Cutscene);
    }

    /// <summary>
    /// Calls SetState directly to get past the cutscene lock. It picks Falling when nothing is
    /// below.
    /// </summary>
    public void EndCutsceneState()
    {
        if (mGroundContacts.Count == 0)
        {
            SetState(States.Falling);
        }
        else
        {
            SetState(States.NotGrabbed);
        }
    }

    /// <summary>
    /// Only player 0 is told. Without a manager or a player, the call does nothing.
    /// </summary>
    void SetAvailableToPlayerEnable(bool wantEnabled, int handleIndex)
    {
        if (PlayerManager.exists == false)
        {
            return;
        }

        PlayerLogic player = PlayerManager.instance.GetPlayer(0);
        if (player == null)
        {
            return;
        }

        PlayerAsk myPlayerAsk = player.MyPlayerAsk;
        myPlayerAsk.SetPushPullHandleAvailableEnable(wantEnabled, this, handleIndex);
    }

    public void SetHandlesActive(bool active)
    {
        for (int i = 0; i < mHandleGameObjects.Length; ++i)
        {
            mHandleGameObjects[i].SetActive(active);
        }
    }

    /// <summary>
    /// Lands on first impact while a falling contact exists, without waiting for the velocity to
    /// reach zero.
    /// </summary>
    void OnCollisionEnter()
    {
        if (mState == States.Falling && mGroundContacts.Count > 0)
        {
            SetState(States.PreGrounded);
        }
    }

    void OnEnterWindTunnelEvent(EnterWindTunnelEvent eventParams)
    {
        // Calls SetState directly, so wind interrupts any state, including a cutscene.
        SetState(States.ExternalForce);
    }

    void OnExitWindTunnelEvent(ExitWindTunnelEvent eventParams)
    {
        // A falling block keeps falling when the wind stops.
        if (mState != States.Falling)
        {
            SetState(States.ExternalForceEnding);
        }
    }

    #region Trigger callbacks
    /// <summary>
    /// Only the player's tag counts. The index is -1 if the sender is not one of the handles found
    /// in Awake.
    /// </summary>
    public void OnTriggerEnterEvent(Collider collider, PushPullHandleHolderHandleTriggerEventSender sender)
    {
        if (collider.CompareTag(Tags.TagPlayer) == false)
            return;
        int index = FindObjectIndex(sender.gameObject);
        SetAvailableToPlayerEnable(true, index);
    }

    public void OnTriggerExitEvent(Collider collider, PushPullHandleHolderHandleTriggerEventSender sender)
    {
        if (collider.CompareTag(Tags.TagPlayer) == false)
            return;
        int index = FindObjectIndex(sender.gameObject);
        SetAvailableToPlayerEnable(false, index);
    }

    /// <summary>
    /// Triggers and the block's own colliders never count as ground. The recorded object is the
    /// collider's own if it has a notifier, otherwise its rigidbody's object, otherwise the
    /// collider's object. A notifier is needed so a disabled ground object, which sends no exit,
    /// still gets removed.
    /// </summary>
    public void OnTriggerEnterEvent(Collider collider, PushPullHandleHolderGroundCheckTriggerEventSender sender)
    {
        if (collider.isTrigger || mColliders.Contains(collider))
            return;
        OnDisableNotifier disableNotification = collider.GetComponent<OnDisableNotifier>();
        Rigidbody rb = collider.attachedRigidbody;
        if (disableNotification)
        {
            disableNotification.Subscribe(OnGroundContactDisabled);
            mGroundContactDisableNotifiers.Add(disableNotification);
            mGroundContacts.Add(collider.gameObject);
        }
        else if (rb)
        {
            OnDisableNotifier rbNotifier = rb.GetComponent<OnDisableNotifier>();
            rbNotifier.Subscribe(OnGroundContactDisabled);
            mGroundContactDisableNotifiers.Add(rbNotifier);
            mGroundContacts.Add(rb.gameObject);
        }
        else
        {
            mGroundContacts.Add(collider.gameObject);
        }
    }

    /// <summary>
    /// Must make the same choice as the enter handler so the same object is removed. An empty list
    /// starts falling.
    /// </summary>
    public void OnTriggerExitEvent(Collider collider, PushPullHandleHolderGroundCheckTriggerEventSender sender)
    {
        if (collider.isTrigger || mColliders.Contains(collider))
            return;
        OnDisableNotifier disableNotification = collider.GetComponent<OnDisableNotifier>();
        Rigidbody rb = collider.attachedRigidbody;
        if (disableNotification)
        {
            disableNotification.Unsubscribe(OnGroundContactDisabled);
            mGroundContactDisableNotifiers.Remove(disableNotification);
            mGroundContacts.Remove(collider.gameObject);
        }
        else if (rb)
        {
            OnDisableNotifier rbNotifier = rb.GetComponent<OnDisableNotifier>();
            rbNotifier.Unsubscribe(OnGroundContactDisabled);
            mGroundContactDisableNotifiers.Remove(rbNotifier);
            mGroundContacts.Remove(rb.gameObject);
        }
        else
        {
            mGroundContacts.Remove(collider.gameObject);
        }

        if (mGroundContacts.Count == 0)
        {
            OnNotGrounded();
        }
    }

    /// <summary>
    /// Handles ground that was switched off while still touched.
    /// </summary>
    void OnGroundContactDisabled(OnDisableNotifier groundContact)
    {
        groundContact.Unsubscribe(mOnGroundContactDisabled);
        mGroundContactDisableNotifiers.Remove(groundContact);
        mGroundContacts.Remove(groundContact.gameObject);

        if (mGroundContacts.Count == 0)
        {
            OnNotGrounded();
        }
    }

    void ToggleFallingGroundColliders(bool falling)
    {
        mTogglingGroundColliders = true;
        // Contacts belong to the trigger being swapped out, so they are cleared before the swap.
        ClearGroundContacts();
        GroundTrigger.gameObject.SetActive(!falling);
        FallingGroundTrigger.gameObject.SetActive(falling);
        mTogglingGroundColliders = false;
    }

    void ClearGroundContacts()
    {
        mGroundContacts.Clear();
        for (int i = 0; i < mGroundContactDisableNotifiers.Count; ++i)
        {
            mGroundContactDisableNotifiers[i].Unsubscribe(mOnGroundContactDisabled);
        }
        mGroundContactDisableNotifiers.Clear();
    }

    /// <summary>
    /// Drops any grabber, withdraws every handle from the player, then asks to fall. Cutscene and
    /// ExternalForceEnding refuse the fall.
    /// </summary>
    void OnNotGrounded()
    {
        DetatchFixedJoint();
        for (int i = 0; i < mHandleGameObjects.Length; ++i)
        {
            SetAvailableToPlayerEnable(false, i);
        }
        TrySetGrabbableState(States.Falling);
    }

    /// <summary>
    /// Re-runs the swap so the falling trigger ends up active with an empty contact list. It then
    /// asks for PreGrounded, so the next physics step decides between rest and falling.
    /// </summary>
    public void OnGroundCheckGameObjectEnabled(TriggerEventSender<PushPullHandleHolderGroundCheckTriggerEventSender, PushPullHandleHolder> obj)
    {
        if (mTogglingGroundColliders)
            return;

        ToggleFallingGroundColliders(false);
        ToggleFallingGroundColliders(true);
        // Unity's null check, false once the rigidbody is missing or destroyed.
        if (!mRigidbody)
            return;
        if (mState != States.PreGrounded)
        {
            TrySetGrabbableState(States.PreGrounded);
        }
    }

    #endregion

    /// <summary>
    /// Linear search over the handles, returning -1 for an unknown object.
    /// </summary>
    int FindObjectIndex(GameObject gameObject)
    {
        for (int i = 0; i < mHandleGameObjects.Length; ++i)
        {
            if (gameObject == mHandleGameObjects[i])
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Gives the world direction pointing out of the block toward a handle box. The axis with the
    /// larger center offset is chosen (X or Z; ties pick Z), and the sign follows the side of the
    /// center. For example, center (0.6,0,0.1) gives this object's +X in world space, and center
    /// (0,0,-0.5) gives its -Z. Y is ignored.
    /// </summary>
    public Vector3 GetBoxColliderNormal(BoxCollider boxCollider)
    {
        Vector3 startLocalPos;
        Vector3 endLocalPos;
        float normSign;
        if (Mathf.Abs(boxCollider.center.x) > Mathf.Abs(boxCollider.center.z))
        {
            startLocalPos = new Vector3(-boxCollider.size.x * 0.5f, 0f, 0f);
            endLocalPos = new Vector3(boxCollider.size.x * 0.5f, 0f, 0f);
            normSign = boxCollider.center.x >= 0 ? 1f : -1f;
        }
        else
        {
            startLocalPos = new Vector3(0f, 0f, -boxCollider.size.z * 0.5f);
            endLocalPos = new Vector3(0f, 0f, boxCollider.size.z * 0.5f);
            normSign = boxCollider.center.z >= 0 ? 1f : -1f;
        }

        // Both ends use this object's transform, so its rotation and scale shape the result before
        // normalizing.
        Vector3 boxStartPos = transform.TransformPoint(boxCollider.center + startLocalPos);
        Vector3 boxEndPos = transform.TransformPoint(boxCollider.center + endLocalPos);
        var front = (boxEndPos - boxStartPos) * normSign;
        var normal = front.normalized;
        return normal;
    }

    public void AttachGrabberToFixedJoint(Rigidbody grabberRigidbody, Vector3 anchorPosition)
    {
        // Adds a new joint on each call. enableCollision keeps the grabber and the block
        // colliding. The anchor is in this body's local space.
        mFixedJoint = gameObject.AddComponent<FixedJoint>();
        mFixedJoint.enableCollision = true;
        mFixedJoint.anchor = anchorPosition;
        mFixedJoint.connectedBody = grabberRigidbody;
        SetFixedJointMassScale();
    }

    void OnGroundRigidbodyMoverEnter(GroundRigidbodyMoverEnter eventParams)
    {
        mMovedByGroundRigidbodyMover = true;
        SetFixedJointMassScale();
    }

    void OnGroundRigidbodyMoverExit(GroundRigidbodyMoverExit eventParams)
    {
        mMovedByGroundRigidbodyMover = false;
        SetFixedJointMassScale();
    }

    void SetFixedJointMassScale()
    {
        if (mFixedJoint)
        {
            // For example, while a ground mover carries the block, massScale is 30; otherwise it
            // is 1.
            mFixedJoint.massScale = mMovedByGroundRigidbodyMover == false ? mFixedJointDefaultMassScale : mFixedJointGroundRigidbodyMoverMassScale;
        }
    }

    public void DetatchFixedJoint()
    {
        // Unity destroys the joint at the end of the frame. The field then reads as null through
        // Unity's check.
        Object.Destroy(mFixedJoint);
    }

    void EnableInputPrompts(bool enable)
    {
        for (int i = 0; i < mHandleGrabPrompts.Length; ++i)
        {
            mHandleGrabPrompts[i].gameObject.SetActive(enable);
        }
    }

    public void StopPushPullVelocity()
    {
        mRigidbody.velocity = Vector3.zero;
    }

    /// <summary>
    /// Forwards the movement to RigidbodyMover and does not touch the state.
    /// </summary>
    public void AddToPosition(Vector3 velocity)
    {
        mRigidbodyMover.AddToPosition(velocity);
    }

    /// <summary>
    /// Finds the stand point for a handle by stepping distanceToStandFromHandle out along its
    /// normal. The offset is measured from the pivot and flattened. For example, pivot (0,0,0), box
    /// center (0.5,0.3,0), normal (1,0,0) and distance 1 give the endpoint (1.5,0.3,0) and the
    /// offset (1.5,0,0).
    /// </summary>
    public void GetPushPullHandleInfo(int handleIndex, float distanceToStandFromHandle, ref HandleInfoSpec pushPullHandleInfo)
    {
        BoxCollider boxCollider = mHandleBoxColliders[handleIndex];
        var boxWorldSpaceCentre = transform.TransformPoint(boxCollider.center);
        var normal = GetBoxColliderNormal(boxCollider);
        var boxWorldNormalEndpoint = boxWorldSpaceCentre + normal * distanceToStandFromHandle;

        Vector3 offset = boxWorldNormalEndpoint - transform.position;
        offset.y = 0;
        pushPullHandleInfo.Setup(gameObject, offset);
    }

    public void SetIsGrabbedEnable(bool wantEnabled)
    {
        // A grab or release request, subject to the refusal rules of TrySetGrabbableState.
        TrySetGrabbableState(wantEnabled == false ? States.NotGrabbed : States.Grabbed);
    }

    /// <summary>
    /// Clears the snap and platform lists and restores the colliders hidden while falling. mState
    /// and ground contacts are left as they are.
    /// </summary>
    public void DoReset()
    {
        mMovedByGroundRigidbodyMover = false;
        mSnapToPositionTriggers.Clear();
        mRotatingPlatformsTriggers.Clear();
        for (int i = 0; i < mSphereColliders.Count; ++i)
        {
            mSphereColliders[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < mCapsuleColliders.Count; ++i)
        {
            mCapsuleColliders[i].gameObject.SetActive(true);
        }
        enabled = false;
    }

    #region Trigger Callbacks

    public void OnTriggerEnterEvent(Collider collider, PushPullHandleHolderSnapToPositionTriggerEventSender sender)
    {
        PushPullHandleHolderSnapToPositionTrigger snapToPositionTrigger = collider.GetComponent<PushPullHandleHolderSnapToPositionTrigger>();
        if (snapToPositionTrigger)
        {
            // Only colliders carrying a snap trigger are listed. The NotGrabbed entry checks them.
            mSnapToPositionTriggers.Add(snapToPositionTrigger);
        }
    }

    public void OnTriggerExitEvent(Collider collider, PushPullHandleHolderSnapToPositionTriggerEventSender sender)
    {
        PushPullHandleHolderSnapToPositionTrigger snapToPositionTrigger = collider.GetComponent<PushPullHandleHolderSnapToPositionTrigger>();
        if (snapToPositionTrigger)
        {
            mSnapToPositionTriggers.Remove(snapToPositionTrigger);
        }
    }

    public void OnTriggerEnterEvent(Collider collider, PushPullHandleHolderSnapToPositionOccupierTriggerEventSender sender)
    {
        PushPullHandleHolderSnapToPositionTrigger snapToPositionTrigger = collider.GetComponent<PushPullHandleHolderSnapToPositionTrigger>();
        if (snapToPositionTrigger)
        {
            // Tells the trigger this block occupies it.
            snapToPositionTrigger.AddOccupier(this);
        }
    }

    public void OnTriggerExitEvent(Collider collider, PushPullHandleHolderSnapToPositionOccupierTriggerEventSender sender)
    {
        PushPullHandleHolderSnapToPositionTrigger snapToPositionTrigger = collider.GetComponent<PushPullHandleHolderSnapToPositionTrigger>();
        if (snapToPositionTrigger)
        {
            snapToPositionTrigger.RemoveOccupier(this);
        }
    }

    public void OnTriggerEnterEvent(Collider collider, PushPullHandleHolderRotatingPlatformTriggerEventSender sender)
    {
        PushPullHandleHolderRotatingPlatformTrigger rotatingPlatformTrigger = collider.GetComponent<PushPullHandleHolderRotatingPlatformTrigger>();
        if (rotatingPlatformTrigger)
        {
            mRotatingPlatformsTriggers.Add(rotatingPlatformTrigger);

            // A block already resting joins the platform at once. Other states pick it up on the
            // next NotGrabbed entry.
            if (mState == States.NotGrabbed)
            {
                SetState(States.OnRotatingPlaform);
            }
        }
    }

    public void OnTriggerExitEvent(Collider collider, PushPullHandleHolderRotatingPlatformTriggerEventSender sender)
    {
        PushPullHandleHolderRotatingPlatformTrigger rotatingPlatformTrigger = collider.GetComponent<PushPullHandleHolderRotatingPlatformTrigger>();
        if (rotatingPlatformTrigger)
        {
            // Only forgets the trigger and does not detach from a platform already joined.
            mRotatingPlatformsTriggers.Remove(rotatingPlatformTrigger);
        }
    }

    #endregion

    void OnSnapToPositionFinish(SimpleTweenerTweenFinishEvent obj)
    {
        // mSnappedToPosition is still true here, so NotGrabbed skips snapping and may move onto a
        // platform. Any tween-finish event sent through the dispatcher lands here.
        SetState(States.NotGrabbed);
        if (mGroundContacts.Count == 0)
        {
            // Snapping can leave the block over empty space. Falling is then requested, and it
            // succeeds only when the state allows it.
            TrySetGrabbableState(States.Falling);
        }
    }
	///////////////////////////
	#endregion
}
