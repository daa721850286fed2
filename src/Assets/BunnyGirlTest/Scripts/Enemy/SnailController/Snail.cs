/*
 * Drives a snail enemy by switching between behaviour components: surface walking, falling, and
 * the optional rolling and shell-pop components. On enable it resets the rigidbody to a still,
 * kinematic state, picks walk or fall from a surface probe in the current facing, and subscribes
 * to the tracker's land and fall events, which force walk or fall directly. When a behaviour
 * raises OnFinish, the probe runs again, while Roll and PopShell switch on request.
 * SetActiveBehaviour is the single switch point: it exits and disables the old behaviour before
 * entering the new one. Pause and Resume pass through to the current behaviour, and enable/disable
 * setup is skipped while the game is paused.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(SnailTracker), typeof(SnailSurfaceWalk), typeof(SnailFalling))][RequireComponent(typeof(RigidbodyMover))]
public class SnailController : EnemyController, ICustomizableComponent
{
    [Serializable]
    public struct CustomParams
    {
        public Level2DDirection Direction;
    }

    /// <summary>
    /// Facing is a yaw of plus or minus 90 degrees about Y, and GetDirectionRotation chooses
    /// between these two.
    /// </summary>
    private static readonly Quaternion sRightOrientation = Quaternion.Euler(0, 90, 0);
    private static readonly Quaternion sLeftOrientation = Quaternion.Euler(0, -90, 0);

    /// <summary>
    /// The active behaviour; it is null only between SetUpBehaviours clearing it and
    /// CheckSuitableBehaviour choosing one.
    /// </summary>
    private SnailBehaviour mCurrentBehaviour;

    //Behaviours
    private SnailRolling mRollingBehaviour;
    private SnailFalling mFallingBehaviour;
    private SnailShellPop mShellPopBehaviour;
    private SnailSurfaceWalk mSurfaceWalkBehavoiur;
    private PlayerTargetTracker mPlayerTracker;

    //Settings
    public EAttackables OriginalAttackableType = EAttackables.Enemy;
    public Collider WithShellCollider;
    public Collider WithoutShellCollider;

    public SnailController.CustomParams Params;
    public bool HasShell = true;

    //PlayerDetection
    public float PlayerDetectionMaxDistance = 15f;
    public Transform PlayerDetectionRayOrigin;
    public LayerMask PlayerCheckMask;

    public SnailInstruction.InstructionType CurrentInstruction
    {
        get
        {
            // Tracker instructions are reported as None while the active behaviour does not attend
            // instructions.
            return mCurrentBehaviour.AttendsInstructions
                ? Tracker.CurrentInstruction
                : SnailInstruction.InstructionType.None;
        }
    }

    public bool IsWalking
    {
        get { return mCurrentBehaviour == mSurfaceWalkBehavoiur; }
    }

    public bool ShellPopped
    {
        // False when the snail has no shell-pop component.
        get { return mShellPopBehaviour && mShellPopBehaviour.ShellPopped; }
    }

    public RigidbodyMover RigidbodyMover { get; private set; }
    public SnailTracker Tracker { get; private set; }

    public Level2DDirection CurrentDirection { get; private set; }

    #region Initialization
    
    protected override void Awake()
    {
        base.Awake();
        RigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
        Tracker = this.GetComponentWithAssert<SnailTracker>();
        // Rolling, shell-pop and player tracker are optional and fetched without an assert; Roll
        // and PopShell check for them, while CheckPlayerVisibility expects the player tracker to
        // be present.
        mRollingBehaviour = GetComponent<SnailRolling>();
        mShellPopBehaviour = GetComponent<SnailShellPop>();
        mPlayerTracker = GetComponent<PlayerTargetTracker>();

        mFallingBehaviour = this.GetComponentWithAssert<SnailFalling>();
        mSurfaceWalkBehavoiur = this.GetComponentWithAssert<SnailSurfaceWalk>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // When enabled during a pause, setup is skipped so the running behaviour and event
        // subscriptions stay as they were; OnDisable mirrors this.
        if(Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        mOriginalRotation = transform.rotation;

        Attackable.Type = OriginalAttackableType;
        // Direction is set before the behaviours because CheckSuitableBehaviour probes for a
        // surface in CurrentDirection.
        SetUpDirection(Params.Direction);
        
        SetUpRigidbody();
        SetUpBehaviours();

        // Land and fall events from the tracker bypass the surface probe and force the walk or
        // fall behaviour; OnDisable removes these handlers.
        Tracker.OnLand += Land;
        Tracker.OnFall += Fall;
    }

    public void SetUpDirection(Level2DDirection dir)
    {
        CurrentDirection = dir;
        transform.localRotation = GetDirectionRotation();
    }
    
    public Quaternion GetDirectionRotation()
    {
        return CurrentDirection == Level2DDirection.Left ? sLeftOrientation : sRightOrientation;
    }
    
    private void SetUpRigidbody()
    {
        RigidBody.angularVelocity = Vector3.zero;
        RigidBody.velocity = Vector3.zero;
        // Starts kinematic with gravity and body colliders off; the falling behaviour turns
        // physics and colliders on when it enters.
        RigidBody.isKinematic = true;
        RigidBody.useGravity = false;
        
        SetBodyColliderEnabled(false);
    }

    private void SetUpBehaviours()
    {
        // Clearing the current behaviour makes CheckSuitableBehaviour probe instead of keeping the
        // old one, and makes SetActiveBehaviour skip the exit step.
        mCurrentBehaviour = null;

        if(mRollingBehaviour)
        {
            mRollingBehaviour.enabled = false;
        }
        if(mShellPopBehaviour)
        {
            mShellPopBehaviour.enabled = false;
        }

        mSurfaceWalkBehavoiur.enabled = false;
        mFallingBehaviour.enabled = false;

        CheckSuitableBehaviour();
        // The chosen behaviour has already been entered, but its component is left disabled here,
        // so its Unity update callbacks don't run until something enables it again.
        mCurrentBehaviour.enabled = false;
    }

    #endregion

    #region Behaviours
    private void CheckSuitableBehaviour()
    {
        // An unfinished behaviour is kept; only a missing or finished one leads to a new surface
        // probe.
        if(mCurrentBehaviour && !mCurrentBehaviour.HasFinished)
        {
            return;
        }

        Tracker.CheckSurface(CurrentDirection);

        if(Tracker.CurrentSurface)
        {
            SetActiveBehaviour(mSurfaceWalkBehavoiur);
        }
        else
        {
            SetActiveBehaviour(mFallingBehaviour);
        }
    }

    private void SetActiveBehaviour(SnailBehaviour behaviour)
    {
        // Selecting the behaviour that is already active does nothing, so EnterState is not re-run
        // and OnFinish is not subscribed twice.
        if(behaviour == mCurrentBehaviour)
        {
            return;
        }

        if(mCurrentBehaviour)
        {
            // The old behaviour is unsubscribed before ExitState, so a finish raised while it
            // exits does not come back into this switch.
            mCurrentBehaviour.OnFinish -= OnBehaviourFinish;
            mCurrentBehaviour.ExitState();
            mCurrentBehaviour.enabled = false;
        }

        mCurrentBehaviour = behaviour;

        mCurrentBehaviour.OnFinish += OnBehaviourFinish;
        mCurrentBehaviour.enabled = true;

        behaviour.EnterState();
    }

    private void OnDisable()
    {
        if(Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // Only exits the behaviour and drops the handlers; the behaviour component's enabled flag
        // is left as it is.
        if (mCurrentBehaviour)
        {
            mCurrentBehaviour.OnFinish -= OnBehaviourFinish;
            mCurrentBehaviour.ExitState();
        }
        
        Tracker.OnLand -= Land;
        Tracker.OnFall -= Fall;
    }

    private void OnBehaviourFinish()
    {
        CheckSuitableBehaviour();
    }

    private void Fall()
    {
        SetActiveBehaviour(mFallingBehaviour);
    }

    private void Land()
    {
        SetActiveBehaviour(mSurfaceWalkBehavoiur);
    }

    public void Roll()
    {
        if(mRollingBehaviour)
        {
            SetActiveBehaviour(mRollingBehaviour);
        }
    }

    public void PopShell()
    {
        if(mShellPopBehaviour)
        {
            SetActiveBehaviour(mShellPopBehaviour);
        }
    }

    #endregion

    #region Methods
    public Type GetCustomizableParametersType()
    {
        return typeof(SnailParameters);
    }

    public void ReleaseSurface()
    {
        // Drops the tracked surface, then switches to falling directly without a probe.
        Tracker.ClearSurface(true);
        Fall();
    }

    public void ChangeDirection()
    {
        // Only the stored direction flips here; the transform rotation is not changed, and
        // SnailFalling turns toward the new facing through GetDirectionRotation.
        CurrentDirection = (CurrentDirection == Level2DDirection.Left) ? 
            Level2DDirection.Right : 
            Level2DDirection.Left;
    }

    //This method is public since it can be called on animation event
    public void SetBodyColliderEnabled(bool enabled)
    {
        if (WithShellCollider)
        {
            // The shell collider can only be on while the snail has an unpopped shell. For
            // example, HasShell true and ShellPopped true turns the shell collider off and sets
            // the shell-less collider to the argument.
            WithShellCollider.enabled = (!HasShell || ShellPopped) ? false : enabled;
        }

        if (WithoutShellCollider)
        {
            WithoutShellCollider.enabled = enabled;
        }
    }

    public void SetDirection(float val)
    {
        // Zero counts as Right; only a negative value gives Left.
        if(val < 0)
        {
            CurrentDirection = Level2DDirection.Left;
        }
        else
        {
            CurrentDirection = Level2DDirection.Right;
        }
    }

    #endregion

    public void Pause()
    {
        // Expects a behaviour to be active, which holds once OnEnable has run outside a pause,
        // since the probe always picks walk or fall.
        mCurrentBehaviour.Pause();
    }

    public void Resume()
    {
        // A behaviour that finished while paused is replaced first, so Resume reaches the one that
        // should now run.
        CheckSuitableBehaviour();
        mCurrentBehaviour.Resume();
    }

    public bool CheckPlayerVisibility()
    {
        Vector3 startDetectionPos = PlayerDetectionRayOrigin.position;
        // Aims from the ray origin straight at the player's focus point.
        Vector3 direction = (mPlayerTracker.Logic.MyPlayerAIFocusPoint.transform.position - startDetectionPos).normalized;
        Ray r = new Ray(startDetectionPos, direction);

        RaycastHit hit;
        // Triggers are ignored. The first solid hit on the mask within PlayerDetectionMaxDistance
        // decides, so any non-player collider in between blocks detection.
        if(Physics.Raycast(r, out hit, PlayerDetectionMaxDistance, PlayerCheckMask.value, QueryTriggerInteraction.Ignore))
        {
            bool detected = hit.collider.gameObject.layer == Layers.LayerPlayer.ID;
            return detected;
        }

        return false;        
    }

	protected override void SetDead(bool dead)
	{
        //When spikey dies during rolling, it is currently being rotated and its spikes are clipped inside the floor
        //It shouldn't snap to stand upright, but we want to reset its rotation before updating the visual parts
        if(dead && mCurrentBehaviour == mRollingBehaviour)
        {
            EnemyMain.transform.rotation = Quaternion.identity;
            // After the rotation is zeroed, the snail is moved onto the tracker's surface hit
            // point when there is one.
            RaycastHit surfaceHit = Tracker.GetSurfaceHit();
            if(surfaceHit.collider != null)
            {
                EnemyMain.transform.position = surfaceHit.point;
            }                        
        }

		base.SetDead(dead);
	}
}
