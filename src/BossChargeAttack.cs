/*
 * Runs a boss charge along the path follower's path. StartAttack(direction, ...) sets the look
 * direction and animation speed. StartCharge then activates Attack, sets the charging animation
 * and subscribes to the path movement start and finish events. Movement start enables the
 * component, and FixedUpdate then watches for the path end. Within StopDistance, the boss either
 * turns for another pass or triggers the stop animation. HasFinished turns true once the follower
 * reports finish.
 */
using UnityEngine;

public class BossChargeAttack : BossAttack, IResettable
{
    public Attack   Attack;
    public float    StopDistance;
    
    private float mStopSqrDistance;
    
    // In case we want to change rotations when different stuff
    private float mRotationSpeedMultiplier;
    
    private EventDispatcher<PathFollowerMovementStartEvent>.EventCallback mOnMovementStart;
    private EventDispatcher<PathFollowerMovementFinishEvent>.EventCallback mOnMovementFinish;

    private bool mFinishedPath;

    public bool HasFinished
    {
        get { return mFinishedPath; }
    }

    private Vector3 mCurrentDir;
    private bool    mChangesDirectionAtEnd;

    private static readonly int sStopChargeHash             = Animator.StringToHash("StopCharge");
    private static readonly int sChargingHash               = Animator.StringToHash("Charging");
    private static readonly int sChargeSpeedMultiplierHash  = Animator.StringToHash("ChargeSpeedMultiplier");

    private static readonly float sBaseRotationSpeed = 90.0f;

    protected override void Awake()
    {
        base.Awake();
        mOnMovementStart    = OnMovementStart;
        mOnMovementFinish   = OnMovementFinish;
        
        // StopDistance is squared once here so FixedUpdate can compare against sqrMagnitude;
        // changing StopDistance later has no effect.
        mStopSqrDistance = StopDistance * StopDistance;
    }
    
    public void DoReset()
    {
        enabled = false;
    }

    public override void StartAttack()
    {
        base.StartAttack();

        StartCharge(true);
    }

    private void StartCharge(bool playInto)
    {
        if (EnemyController.CanAttack)
        {
            Attack.gameObject.SetActive(true);
            Attack.StartAttack();    
        }
        
        // Clears any leftover StopCharge trigger from an earlier pass so it cannot end the new
        // charge at once.
        EnemyController.Animator.ResetTrigger(sStopChargeHash);
        EnemyController.Animator.SetBool(sChargingHash, true);
        // ChangeDirection passes false here, so it skips re-entering the Charging state.
        if(playInto)
            EnemyController.SetState(BossController.States.Charging, -1.0f);
        
        EnemyController.PathFollowerAgent.ObjEventDispatcher.Subscribe(mOnMovementStart);
        EnemyController.PathFollowerAgent.ObjEventDispatcher.Subscribe(mOnMovementFinish);

        // Disabling the component stops Update and FixedUpdate from running until OnMovementStart
        // re-enables it.
        enabled = false;
        mFinishedPath = false;
    }

    public void StartAttack(Vector3 direction, float animSpeed, float rotationSpeedMultiplier, bool changesDir) 
    {
        mChangesDirectionAtEnd = changesDir;

        mCurrentDir = direction;
        mRotationSpeedMultiplier = rotationSpeedMultiplier;

        EnemyController.LookAt.SetDirection(direction);
                
        EnemyController.Animator.SetFloat(sChargeSpeedMultiplierHash, animSpeed);
        StartAttack();
    }

    public void ChangeDirection(bool changesDirectionAtEnd)
    {
        mChangesDirectionAtEnd = changesDirectionAtEnd;

        StartCharge(false);
    }
    
    private void OnMovementStart(PathFollowerMovementStartEvent ev)
    {
        // Each subscription lasts for one event only: the handler unsubscribes itself, and
        // StartCharge subscribes again for each pass.
        EnemyController.PathFollowerAgent.ObjEventDispatcher.Unsubscribe(mOnMovementStart);
        enabled = true;
    }

    private void OnMovementFinish(PathFollowerMovementFinishEvent ev)
    {
        EnemyController.PathFollowerAgent.ObjEventDispatcher.Unsubscribe(mOnMovementFinish);
        mFinishedPath = true;
    }

    private void Update()
    {
        // Restarts Attack whenever it has ended while the boss can still attack, so it stays
        // active for the whole charge.
        if (!Attack.IsActive() && EnemyController.CanAttack)
        {
            Attack.gameObject.SetActive(true);
            Attack.StartAttack();
        }
    }

    public void FixedUpdate()
    {
        if (EnemyController.PathFollowerAgent.PathFollower.IsRunning)
        {
            // Which path end is being approached depends on the travel direction: t is 1 when
            // moving forward and 0 otherwise.
            float t = EnemyController.PathFollowerAgent.Direction == PathFollower.DirectionType.Forward ? 1.0f : 0.0f;
            Vector3 point       = EnemyController.PathFollowerAgent.Params.Path.GetPoint(t);
            float sqrDistance   = (point - EnemyController.PathFollowerAgent.transform.position).sqrMagnitude;
            
            if (sqrDistance < mStopSqrDistance)
            {
                if (mChangesDirectionAtEnd)
                {
                    EnemyController.SetState(BossController.States.ChargeTurn, -1.0f);
                    // The stored direction is flipped so the next pass faces back the way it came.
                    mCurrentDir = -mCurrentDir;
                    EnemyController.LookAt.SetDirection(mCurrentDir);
                }
                else
                {
                    EnemyController.Animator.SetTrigger(sStopChargeHash);
                    EnemyController.LookAt.SetDefault(sBaseRotationSpeed * mRotationSpeedMultiplier);
                }
                // Disabling here makes the end check fire only once per pass.
                enabled = false;
            }
        }
    }

    public override void StopAttack()
    {
        base.StopAttack();
        Attack.StopAttack();
        Attack.gameObject.SetActive(false);
        
        enabled = false;
        
        EnemyController.Animator.SetBool(sChargingHash, false);
       
        // Unsubscribing again covers a charge that is stopped before the movement events arrive.
        EnemyController.PathFollowerAgent.ObjEventDispatcher.Unsubscribe(mOnMovementStart);
        EnemyController.PathFollowerAgent.ObjEventDispatcher.Unsubscribe(mOnMovementFinish);
    }
}
