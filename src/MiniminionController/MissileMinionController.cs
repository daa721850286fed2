/*
 * Controls a missile-style enemy with three states: idle after enable, an optional timed
 * charge-up, and moving, where each physics step adds velocity along its facing. StartMoving
 * either starts the charge, whose timer expiry fires the ExitCharging trigger, or fires
 * EnterFlying directly. On both paths the state becomes Moving only when the object's event
 * dispatcher reports that the Animator entered its Flying state. OnEnable resets the transform,
 * facing, height parameter, material and engine effects from Params.
 */
using System;
using UnityEngine;

public class MissileMinionController : EnemyController, ICustomizableComponent
{
    public CustomParams           Params;
    public Transform              EngineEffectsAttachPoint;

    private static readonly int sAnimationEnterChargingHash = Animator.StringToHash("EnterCharging");
    private static readonly int sAnimationExitChargingHash  = Animator.StringToHash("ExitCharging");
    private static readonly int sAnimationEnterFlyingHash   = Animator.StringToHash("EnterFlying");
    private static readonly int sAnimationHeightModifierHash   = Animator.StringToHash("YDirection");

    private static readonly int sAnimationFlyingStateHash = Animator.StringToHash("Flying");

    private DynamicMaterial mDynamicMaterial;
    private Timer                mChargeTimer;

    private PoolableGameObject   mEngineEffects;

    private RigidbodyMover mRigidbodyMover;

    [Serializable]
    public struct CustomParams
    {
        public Level2DDirection        Direction;
        public MissileMinionTypeParams TypeParams;
    }
    
    protected override void Awake()
    {
        base.Awake();

        mDynamicMaterial = this.GetComponentWithAssert<DynamicMaterial>();
        mRigidbodyMover  = this.GetComponentWithAssert<RigidbodyMover>();

        // The limit is also refreshed in StartMoving, so it follows ChargeTime at the moment
        // charging starts.
        mChargeTimer = new Timer {TimeLimit = Params.TypeParams.ChargeTime};
        
        ObjEventDispatcher.Subscribe<AnimatorStateEnterEvent>(OnAnimatorStateEnterEvent);
    }

    protected override void OnDestroy()
    {
        ObjEventDispatcher.Unsubscribe<AnimatorStateEnterEvent>(OnAnimatorStateEnterEvent);
        
        base.OnDestroy();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if(Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        ResetTransform();
        
        // Any earlier engine effects object is destroyed before a new pooled one is attached, so
        // repeated enables do not stack effects.
        if(mEngineEffects)
        {
            mEngineEffects.GetComponentWithAssert<Destroy>().DestroyObjectImmediate();
        }

        mEngineEffects = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(Params.TypeParams.EngineEffectsPrefab, EngineEffectsAttachPoint);

        transform.rotation = Params.Direction.AsQuaternion();
        Animator.SetFloat(sAnimationHeightModifierHash, Params.TypeParams.HeightModifier);

        mChargeTimer.StopTimer();
        
        mDynamicMaterial.SetMaterial(Params.TypeParams.Material);

        mState = StateEnum.Idle;
    }

    private enum StateEnum
    {
        Idle,
        Charging,
        Moving
    }

    private StateEnum mState;
    /// <summary>
    /// Only the Charging state does work here. When the timer finishes, the state stays Charging
    /// until the Flying state entry switches it to Moving.
    /// </summary>
    private void Update()
    {
        switch(mState)
        {
            case StateEnum.Charging:
            {
                if(mChargeTimer.Update())
                {
                    Animator.SetTrigger(sAnimationExitChargingHash);
                }

                break;
            }
        }
    }

    private void FixedUpdate()
    {
        switch(mState)
        {
            case StateEnum.Moving:
            {
                // Speed is added along the current facing on every physics step while Moving.
                mRigidbodyMover.AddToVelocity(transform.forward * Params.TypeParams.Speed);
                break;
            }
        }
    }

    public Type GetCustomizableParametersType()
    {
        return typeof(MissileMinionParameters);
    }

    public void StartMoving()
    {
        if(Params.TypeParams.UseChargeUp)
        {
            mChargeTimer.TimeLimit = Params.TypeParams.ChargeTime;
            mChargeTimer.ResetAndStartTimer();
            mState = StateEnum.Charging;
            Animator.SetTrigger(sAnimationEnterChargingHash);
        }
        else
        {
            Animator.SetTrigger(sAnimationEnterFlyingHash);
        }
    }
    
    void OnAnimatorStateEnterEvent(AnimatorStateEnterEvent eventParams)
    {
        // Any Animator state entry other than Flying is ignored.
        if(eventParams.StateInfo.shortNameHash == sAnimationFlyingStateHash)
        {
            mState = StateEnum.Moving;
        }
    }
}
