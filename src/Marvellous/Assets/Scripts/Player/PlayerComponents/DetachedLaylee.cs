/*
 * Drives Laylee as a separate body that leaves and rejoins the player through a three-state
 * machine. FlyToPlayer, FlyFromPlayer and ThrowLaylee all go through StartTransition, which places
 * the object at the player, enters Flying and installs a LayleeFlyBehaviour that then receives the
 * frame, physics, collision and pickup-trigger callbacks. OnCollected switches to Collected,
 * optionally freezes time, blends Laylee onto the player and, once its timers finish, hides it and
 * tells PlayerLayleeHandler; OnFlownOff and DoReset hide it at once. The fly-from behaviour is
 * re-chosen from WorldInfo at each level start.
 */
using System;
using UnityEngine;

[DisallowMultipleComponent]
public class DetachedLaylee : MonoBehaviour, ITriggerEventReceiver<LayleePickupTrigger, DetachedLaylee>, IResettable

{
    /// <summary>
    /// None is idle, Flying forwards callbacks to mLayleeFlyBehaviour, and Collected runs the blend
    /// and freeze timers until the hand-over completes.
    /// </summary>
    private enum TransitionState
    {
        None,
        Flying,
        Collected,
    }

    public PlayerLogic PlayerLogic;
    public Collider PickupTrigger;
    public PlayerLayleeHandler PlayerLayleeHandler;
    public SkinnedMeshRenderer PlayerLayleeSkinnedMeshRenderer;
    public SkinnedMeshRenderer LayleeSkinnedMeshRenderer;
    public Transform BatBaseJointChild;
    public Transform PlayerBatBaseJointChild;
    public Transform CameraAreaMin;
    public Transform CameraAreaMax;

    /// <summary>
    /// Two candidate fly-from variants; SetFlyFromBehaviour copies one into LayleeFlyFromBehaviour,
    /// which is the one FlyFromPlayer starts.
    /// </summary>
    public LayleeFlyBehaviour LayleeFlyFromRecollectionBehaviour;
    public LayleeFlyBehaviour LayleeFlyFromInstantBehaviour;
    public LayleeFlyBehaviour LayleeFlyFromBehaviour { get; private set; }
    public LayleeFlyBehaviour LayleeFlyToBehaviour;
    public LayleeFlyBehaviour LayleeThrowBehaviour;
    public ObjectEventDispatcher ObjectEventDispatcher { get; private set; }
    public int NumberOfTimesUsedFlyFrom { get; set; } = 0;

    /// <summary>
    /// OnCollected uses the smaller of these two as the blend time, e.g. blend 0.5 and freeze 0.3
    /// give a 0.3 second blend.
    /// </summary>
    public float AnimationBlendTimeSeconds;
    public float CollectedFreezeSeconds;

    public AnimationBlender AnimationBlender;
    public Collider Collider { get; private set; }

    public Animator Animator;
    public SoundEffects SoundEffects;

    public AK.Wwise.Event OnFlownOffEvent;

    private TransitionState mTransitionState = TransitionState.None;
    private LayleeFlyBehaviour mLayleeFlyBehaviour;
    private RigidbodyMover mRigidbodyMover;
    private IAnimationEventListener[] mAnimationListeners;

    private Timer mFreezeTimer = new Timer();
    private Timer mBlendTimer = new Timer();
    /// <summary>
    /// Handle of the freeze taken in OnCollected; handed back to ResetTime when the freeze timer
    /// fires, before a new freeze is taken, and on reset.
    /// </summary>
    private TimeMachineStateID mTimeStateID;

    private void Awake()
    {
        ObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        Collider = this.GetComponentWithAssert<Collider>();
        mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
        mAnimationListeners = Animator.GetComponents<IAnimationEventListener>();

        // Initialises the default recollection variant with this component before any flight can
        // start; a level start may replace it.
        SetFlyFromBehaviour(LayleeFlyFromRecollectionBehaviour);
        LayleeFlyToBehaviour.Initialise(this);
        LayleeThrowBehaviour.Initialise(this);

        // Do not want to be attached to anything but the PlayerLogic (to keep all parts separate)
        transform.SetParent(null);
        CameraAreaMin.SetParent(null);
        CameraAreaMax.SetParent(null);

        // Subscribed on a static dispatcher, so OnDestroy unsubscribes to keep the handler from
        // outliving this object.
        EventDispatcher<StartLevelEvent>.Subscribe(OnStartLevelEvent);
    }

    private void OnDestroy()
    {
        EventDispatcher<StartLevelEvent>.Unsubscribe(OnStartLevelEvent);
    }

    private void Update()
    {
        switch (mTransitionState)
        {
            case TransitionState.Flying:
                mLayleeFlyBehaviour.OnUpdate(Time.unscaledDeltaTime);
                break;

            case TransitionState.Collected:
                mBlendTimer.Update(Time.unscaledDeltaTime);

                // Once the blend timer stops the factor is 1 and Laylee lands on the player; while
                // it runs, lerping from the current position by the elapsed fraction, e.g. 0.5,
                // closes that share of the remaining gap each frame.
                float BlendValue = (mBlendTimer.IsRunning() == false) ? 1.0f : mBlendTimer.GetNormalisedTimeElapsed();
                transform.position = Vector3.Lerp(transform.position, PlayerLogic.transform.position, BlendValue);

                if (mFreezeTimer.Update(Time.unscaledDeltaTime))
                {
                    TimeMachine.instance.ResetTime(mTimeStateID);
                }

                // Both timers must have stopped, so the longer of blend and freeze decides when
                // Laylee hides and the handler is told.
                if (mBlendTimer.IsRunning() == false && mFreezeTimer.IsRunning() == false)
                {
                    gameObject.SetActive(false);
                    PlayerLayleeHandler.OnLayleeCollected();
                    mTransitionState = TransitionState.None;

                    SetAnimationListenersEnabled(true);
                }
                break;
        }
    }

    private void LateUpdate()
    {
        switch (mTransitionState)
        {
            case TransitionState.Flying:
                mLayleeFlyBehaviour.OnLateUpdate();
                break;
        }
    }

    private void FixedUpdate()
    {
        switch (mTransitionState)
        {
            case TransitionState.Flying:
                mLayleeFlyBehaviour.OnFixedUpdate();
                break;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Outside Flying the behaviour may be null, since OnCollected, OnFlownOff and DoReset
        // clear it, so contacts are ignored then.
        if (mTransitionState != TransitionState.Flying)
        {
            return;
        }

        mLayleeFlyBehaviour.OnCollisionEnter(collision);
    }

    public void OnTriggerEnterEvent(Collider collider, LayleePickupTrigger sender)
    {
        PickupCollectTrigger PickupCollector = collider.GetComponent<PickupCollectTrigger>();
        if (!PickupCollector)
        {
            return;
        }

        if (mTransitionState != TransitionState.Flying)
        {
            return;
        }

        mLayleeFlyBehaviour.OnTriggerEnterEvent(collider, sender);
    }

    public void OnTriggerExitEvent(Collider collider, LayleePickupTrigger sender)
    {
    }

    public void OnCollected(bool freezeTime)
    {
        SetAnimationListenersEnabled(false);

        Collider.enabled = false;
        // Both colliders are turned off so they raise no further contacts during the blend.
        PickupTrigger.enabled = false;

        // NOTE : We want the freeze before the blend starts so things are in a very slightly different position 
        // in the freeze frame pic
        if (freezeTime)
        {
            // Any earlier freeze is released before a new one is taken, so only the latest handle
            // is kept.
            TimeMachine.instance.ResetTime(mTimeStateID);
            mTimeStateID = TimeMachine.instance.FreezeTime(TimeStateFlag.None);

            mFreezeTimer.TimeLimit = CollectedFreezeSeconds;
            mFreezeTimer.ResetAndStartTimer();
        }

        // If player played collect anim in less time than freeze setting, use shorter time
        float BlendTime = Mathf.Min(CollectedFreezeSeconds, AnimationBlendTimeSeconds);

        mBlendTimer.TimeLimit = BlendTime;
        mBlendTimer.ResetAndStartTimer();

        // Match pickup to the players current animation state
        AnimationBlender.MatchAnimatorInFixedTime(PlayerLogic.MyPlayerXFModels.GetAnimatorCurrent(), BlendTime, 0, true);

        // Collected is set before the behaviour is cleared, so the next Update runs the blend
        // branch; clearing calls OnExit and leaves listeners off.
        mTransitionState = TransitionState.Collected;
        SetLayleeFlyBehaviour(null);
    }

    public void OnFlownOff()
    {
        PickupTrigger.enabled = false;
        Collider.enabled = false;
        gameObject.SetActive(false);

        mTransitionState = TransitionState.None;
        SetLayleeFlyBehaviour(null);
    }

    public void PlayOnFlownOffAudio()
    {
        if (OnFlownOffEvent.IsValid())
        {
            SoundEffects.PlaySoundEffect((WwiseID)OnFlownOffEvent.ID, false);
        }
    }

    /// <summary>
    /// Returns to a hidden idle state: exits any behaviour, releases the freeze handle, clears the
    /// fly-from count and leaves listeners off.
    /// </summary>
    public void DoReset()
    {
        SetLayleeFlyBehaviour(null);
        TimeMachine.instance.ResetTime(mTimeStateID);
        
        Collider.enabled = false;
        PickupTrigger.enabled = false;
        mTransitionState = TransitionState.None;
        NumberOfTimesUsedFlyFrom = 0;

        gameObject.SetActive(false);
        SetAnimationListenersEnabled(false);
    }

    private void OnStartLevelEvent(StartLevelEvent eventParams)
    {
        gameObject.SetActive(false);
        // The fly-from variant is re-read from WorldInfo.AllowLayleeRecollection on every level
        // start.
        RefreshFlyFromBehaviour();
    }

    private void RefreshFlyFromBehaviour()
    {
        if(WorldInfo.instance.AllowLayleeRecollection)
        {
            SetFlyFromBehaviour(LayleeFlyFromRecollectionBehaviour);
        }
        else
        {
            SetFlyFromBehaviour(LayleeFlyFromInstantBehaviour);
        }
    }

    private void StartTransition(LayleeFlyBehaviour layleeFlyBehaviour)
    {
        gameObject.SetActive(true);

        mRigidbodyMover.Rigidbody.velocity = Vector3.zero;

        transform.position = PlayerLogic.transform.position;
        transform.rotation = PlayerLogic.transform.rotation;

        PlayerLayleeHandler.LayleeResetLayersForAnimator(Animator);
        PlayerAnimationHash.Parameter2DMirrorDirectionBTBlend.SetFloat(Animator, PlayerLogic.Rotate.CalculateMirrorDirection());

        mTransitionState = TransitionState.Flying;

        ShowLaylee();
        SetLayleeFlyBehaviour(layleeFlyBehaviour);
    }

    public void ShowLaylee()
    {
        PlayerLayleeSkinnedMeshRenderer.gameObject.SetActive(false);
        LayleeSkinnedMeshRenderer.gameObject.SetActive(true);
    }

    public void FlyToPlayer()
    {
        StartTransition(LayleeFlyToBehaviour);
    }

    public void FlyFromPlayer()
    {
        StartTransition(LayleeFlyFromBehaviour);
    }

    public void ThrowLaylee()
    {
        StartTransition(LayleeThrowBehaviour);
    }

    private void SetLayleeFlyBehaviour(LayleeFlyBehaviour layleeFlyBehaviour)
    {
        // Unity's object null check; the old behaviour exits and listeners go off before the swap,
        // so a null behaviour leaves them disabled.
        if(mLayleeFlyBehaviour)
        {
            mLayleeFlyBehaviour.OnExit();
            SetAnimationListenersEnabled(false);
        }

        mLayleeFlyBehaviour = layleeFlyBehaviour;

        if (mLayleeFlyBehaviour)
        {
            SetAnimationListenersEnabled(true);
            mLayleeFlyBehaviour.OnEnter();
        }
    }

    public void SetFlyFromBehaviour(LayleeFlyBehaviour layleeFlyBehaviour)
    {
        // If the fly-from behaviour is the one running, it is exited, replaced, and the new one
        // entered, so a live flight switches over.
        bool SwapFly = (mLayleeFlyBehaviour != null && mLayleeFlyBehaviour == LayleeFlyFromBehaviour);

        if (SwapFly)
        {
            SetLayleeFlyBehaviour(null);
        }
        
        LayleeFlyFromBehaviour = layleeFlyBehaviour;
        // The argument must not be null, since Initialise is called on it unconditionally.
        LayleeFlyFromBehaviour.Initialise(this);

        if (SwapFly)
        {
            SetLayleeFlyBehaviour(LayleeFlyFromBehaviour);
        }
    }

    public void SetFlyFromRecollectionBehaviour(LayleeFlyBehaviour newRecollectionBehaviour)
    {
        bool SwapFly = (mLayleeFlyBehaviour != null && mLayleeFlyBehaviour == LayleeFlyFromRecollectionBehaviour);

        if (SwapFly)
        {
            SetLayleeFlyBehaviour(null);
        }

        bool SwapCurrentRecolleciton = (LayleeFlyFromBehaviour != null && LayleeFlyFromBehaviour == LayleeFlyFromRecollectionBehaviour);

        LayleeFlyFromRecollectionBehaviour = newRecollectionBehaviour;

        // If the old recollection variant was the chosen fly-from behaviour, the choice follows
        // the new one; SwapFly already cleared the running behaviour, so SetFlyFromBehaviour only
        // initialises it.
        if (SwapCurrentRecolleciton)
        {
            SetFlyFromBehaviour(LayleeFlyFromRecollectionBehaviour);
        }

        if (SwapFly)
        {
            SetLayleeFlyBehaviour(LayleeFlyFromBehaviour);
        }
    }

    /// <summary>
    /// Listeners are off during the snap and then switched on unconditionally, even if they were
    /// off before.
    /// </summary>
    public void SnapToState(int animHash, int layerId)
    {
        SetAnimationListenersEnabled(false);

        Animator.SnapToState(animHash, layerId);

        SetAnimationListenersEnabled(true);

    }

    private void SetAnimationListenersEnabled(bool enable)
    {
        for (int Index = 0; Index < mAnimationListeners.Length; ++Index)
        {
            mAnimationListeners[Index].SetEnabled(enable);
        }
    }
}
