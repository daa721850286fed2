/*
 * Per-type minion behaviours are ScriptableObject assets that the directional controller clones
 * into pooled instances through GetInstance. GetInstance takes an object from the subclass's pool
 * and copies the asset's settings into it. The controller then calls its hooks each physics step
 * and on landing and ceiling contact. The base class lets a minion move only when it is not
 * Stopped, uses a fixed speed, and allows no stun and no charge. The charger type enables teeth
 * and switches to a charge speed. The jumper type reacts to player jump or roll events with a
 * curve-shaped upward force. The regular type keeps every default.
 */
using UnityEngine;

public abstract class MiniminionTypeBehaviour : ScriptableObject
{
    #region Editor

    public float          Speed;
    public bool           ChecksForEdge;
    public Material       Material;
    /// <summary>
    /// The controller reads this from the configured asset when it is enabled, and Copy does not
    /// carry it to pooled instances.
    /// </summary>
    public AK.Wwise.Switch TypeSwitch;

    #endregion

    #region Private variables

    /// <summary>
    /// Set in OnTypeEnable; every hook that reads it needs that call to have happened first.
    /// </summary>
    protected MiniminionDirectionalController mMinionController;

    /// <summary>
    /// Capacity passed to each subclass's pool when InitialisePool creates it.
    /// </summary>
    protected static readonly int sDefaultPoolSize = 30;

    #endregion

    #region Public methods

    public virtual void OnTypeEnable(MiniminionDirectionalController controller)
    {
        mMinionController = controller;
        mMinionController.SetToothEnabled(false);
    }

    public virtual void OnTypeDisable()
    {
    }

    public virtual void OnTypeFixedUpdate()
    {
    }

    public virtual void OnGrounded()
    {
    }

    public virtual void OnCeilingHit()
    {
    }

    public virtual bool CanPerformChecks()
    {
        return true;
    }

    public virtual bool CanMove()
    {
        // Jumping and Charging count as moving, since Moving is false only when Stopped.
        return mMinionController.Moving;
    }

    public virtual float GetSpeed()
    {
        return Speed;
    }
    #endregion

    #region Get instance

    protected abstract MiniminionTypeBehaviour GetFromPool();

    /// <summary>
    /// Called on the configured asset. Copy then overwrites the pooled object's settings with this
    /// asset's values, so many minions can share one asset without sharing runtime state.
    /// </summary>
    public MiniminionTypeBehaviour GetInstance()
    {
        MiniminionTypeBehaviour typeInstance = GetFromPool();
        typeInstance.Copy(this);
        return typeInstance;
    }

    /// <summary>
    /// Subclasses call this base version first and then cast other to their own type; that cast
    /// holds because GetInstance pairs each asset with an object from its own subclass's pool.
    /// </summary>
    protected virtual void Copy(MiniminionTypeBehaviour other)
    {
        Speed         = other.Speed;
        ChecksForEdge = other.ChecksForEdge;
        Material      = other.Material;
    }

    public virtual bool CanGetStunned()
    {
        return false;
    }

    public virtual bool CanSeePlayerForCharge()
    {
        return false;
    }

    public virtual float GetChargePreTime()
    {
        return 0.0f;
    }

    public virtual float GetFallingSpeedScalar()
    {
        // The default falling scalar is the controller's FallingMovementScalar.
        return mMinionController.FallingMovementScalar;
    }

    /// <summary>
    /// Returns this instance to its pool; the controller calls it in OnDisable right after
    /// OnTypeDisable.
    /// </summary>
    public abstract void DestroyInstance();

    #endregion
}

[CreateAssetMenu(menuName = "Enemy/Miniminion Type Behaviour/Charger")]
public class MiniminionTypeBehaviourCharger : MiniminionTypeBehaviour
{
    /// <summary>
    /// Stays null until InitialisePool runs, and GetFromPool uses it directly.
    /// </summary>
    private static ScriptableObjectPool<MiniminionTypeBehaviourCharger> mChargerPool;

    private static int sIsChargerHash = Animator.StringToHash("IsCharger");

    public enum UseChargeTypeEnum
    {
        ChargeWhenTargetInSight,
        AlwaysCharge
    }

    /// <summary>
    /// AlwaysCharge always reports that it can see the player and can never be stunned;
    /// ChargeWhenTargetInSight asks the sight tracker and can be stunned.
    /// </summary>
    public UseChargeTypeEnum UseChargeType;
    public float             ChargeSpeed;
    public float             ChargePreTime;

    public static void InitialisePool()
    {
        mChargerPool = new ScriptableObjectPool<MiniminionTypeBehaviourCharger>(sDefaultPoolSize);
    }

    public override void OnTypeEnable(MiniminionDirectionalController controller)
    {
        base.OnTypeEnable(controller);
        mMinionController.SetToothEnabled(true);
        mMinionController.Animator.SetBool(sIsChargerHash, true);
    }

    public override bool CanSeePlayerForCharge()
    {
        return UseChargeType == UseChargeTypeEnum.AlwaysCharge ? true : mMinionController.IsTargetInSight();
    }

    public override bool CanGetStunned()
    {
        return UseChargeType == UseChargeTypeEnum.AlwaysCharge ? false : true;
    }

    public override float GetSpeed()
    {
        // ChargeSpeed applies only in the Charging state. With Speed 2 and ChargeSpeed 8,
        // FixedUpdate eases toward 8 after StartCharge and back toward 2 after Move.
        return mMinionController.State != MiniminionDirectionalController.MovementStateEnum.Charging ? Speed : ChargeSpeed;
    }

    public override float GetChargePreTime()
    {
        return ChargePreTime;
    }

    protected override MiniminionTypeBehaviour GetFromPool()
    {
        return mChargerPool.GetFromPool();
    }

    protected override void Copy(MiniminionTypeBehaviour other)
    {
        base.Copy(other);

        var otherCharger = (MiniminionTypeBehaviourCharger)other;
        UseChargeType = otherCharger.UseChargeType;
        ChargeSpeed   = otherCharger.ChargeSpeed;
        ChargePreTime = otherCharger.ChargePreTime;
    }

    public override void DestroyInstance()
    {
        mChargerPool.ReturnToPool(this, true);
    }
}

[CreateAssetMenu(menuName = "Enemy/Miniminion Type Behaviour/Jumper")]
public class MiniminionTypeBehaviourJumper : MiniminionTypeBehaviour
{
    private static ScriptableObjectPool<MiniminionTypeBehaviourJumper> mJumperPool;

    public enum UseJumpTypeEnum
    {
        JumpWhenPlayerJumps,
        JumpWhenPlayerRolls,
        AlwaysJump
    }

    public UseJumpTypeEnum       UseJumpType;
    /// <summary>
    /// The time of the last key sets the jump duration, so the curve needs at least one key.
    /// </summary>
    public AnimationCurve JumpForceCurve;
    public float          JumpForce;

    /// <summary>
    /// Elapsed time, progress fraction and duration of the current jump; a progress of 1 or more
    /// means no jump is in progress.
    /// </summary>
    private float mJumpTime;
    private float mJumpProgress;
    private float mJumpDuration;

    private bool IsJumping => mJumpProgress < 1.0f;

    public static void InitialisePool()
    {
        mJumperPool = new ScriptableObjectPool<MiniminionTypeBehaviourJumper>(sDefaultPoolSize);
    }

    public override void OnTypeEnable(MiniminionDirectionalController controller)
    {
        base.OnTypeEnable(controller);

        // The duration is the time of the curve's last key; the jump clock then starts at that
        // duration with progress 1, so the minion begins with no jump running.
        mJumpDuration = JumpForceCurve.keys[JumpForceCurve.length - 1].time;
        mJumpTime     = mJumpDuration;
        mJumpProgress = 1.0f;

        // AlwaysJump subscribes to both player events; the other modes subscribe to one each, and
        // OnTypeDisable mirrors these conditions.
        if(UseJumpType == UseJumpTypeEnum.AlwaysJump || UseJumpType == UseJumpTypeEnum.JumpWhenPlayerJumps)
        {
            EventDispatcher<PlayerJumpEvent>.Subscribe(OnPlayerJump);
        }

        if(UseJumpType == UseJumpTypeEnum.AlwaysJump || UseJumpType == UseJumpTypeEnum.JumpWhenPlayerRolls)
        {
            EventDispatcher<PlayerRollEvent>.Subscribe(OnPlayerRoll);
        }
    }

    public override void OnTypeDisable()
    {
        base.OnTypeDisable();

        if(UseJumpType == UseJumpTypeEnum.AlwaysJump || UseJumpType == UseJumpTypeEnum.JumpWhenPlayerJumps)
        {
            EventDispatcher<PlayerJumpEvent>.Unsubscribe(OnPlayerJump);
        }

        if(UseJumpType == UseJumpTypeEnum.AlwaysJump || UseJumpType == UseJumpTypeEnum.JumpWhenPlayerRolls)
        {
            EventDispatcher<PlayerRollEvent>.Unsubscribe(OnPlayerRoll);
        }
    }

    public override bool CanSeePlayerForCharge()
    {
        return false;
    }

    public override bool CanMove()
    {
        return base.CanMove() || (mMinionController.Moving && !mMinionController.Grounded && IsJumping);
    }

    public override void OnTypeFixedUpdate()
    {
        base.OnTypeFixedUpdate();
        if(IsJumping)
        {
            // Progress is elapsed time divided by duration, and the curve is sampled at that
            // fraction. With a duration of 1 and a 0.02 step, the first sample is at 0.02.
            mJumpTime     += Time.deltaTime;
            mJumpProgress =  mJumpTime / mJumpDuration;
            // Force is added only while airborne; Jump sets the Jumping state, which already makes
            // Grounded false.
            if(!mMinionController.Grounded)
            {
                Vector3 movement = Vector3.up * JumpForceCurve.Evaluate(mJumpProgress) * JumpForce;
                mMinionController.AddToMovement(movement);
            }
        }
    }

    void OnPlayerJump(PlayerJumpEvent ev)
    {
        StartJump();
    }

    void OnPlayerRoll(PlayerRollEvent ev)
    {
        StartJump();
    }

    private void StartJump()
    {
        // A jump starts only for a live, moving and grounded minion with no jump in progress. The
        // Jumping state makes Grounded false, so repeated player events do not restart it.
        if(!mMinionController.IsDead && !IsJumping && mMinionController.Moving && mMinionController.Grounded)
        {
            mJumpTime     = 0.0f;
            mJumpProgress = 0.0f;
            mMinionController.Jump();
        }
    }

    /// <summary>
    /// Any landing ends the jump, including one at first contact after spawning; EndJump changes
    /// the state only if it is Jumping.
    /// </summary>
    public override void OnGrounded()
    {
        StopJump();
    }

    public override void OnCeilingHit()
    {
        StopJump();
    }

    private void StopJump()
    {
        // Forces progress to 1 so that IsJumping becomes false, re-enabling checks and the normal
        // falling scalar.
        mJumpTime     = mJumpDuration;
        mJumpProgress = 1.0f;
        mMinionController.EndJump();
    }

    public override bool CanPerformChecks()
    {
        // Ground and wall checks are suspended while the jump is in progress.
        return !IsJumping;
    }

    protected override MiniminionTypeBehaviour GetFromPool()
    {
        return mJumperPool.GetFromPool();
    }

    protected override void Copy(MiniminionTypeBehaviour other)
    {
        base.Copy(other);

        var otherJumper = (MiniminionTypeBehaviourJumper)other;
        UseJumpType  = otherJumper.UseJumpType;
        JumpForceCurve  = otherJumper.JumpForceCurve;
        JumpForce       = otherJumper.JumpForce;
    }

    public override void DestroyInstance()
    {
        mJumperPool.ReturnToPool(this, true);
    }

    public override float GetFallingSpeedScalar()
    {
        // Keeps full running speed in the air during a jump, instead of the controller's falling
        // multiplier.
        return IsJumping ? 1.0f : base.GetFallingSpeedScalar();
    }
}

[CreateAssetMenu(menuName = "Enemy/Miniminion Type Behaviour/Regular")]
public class MiniminionTypeBehaviourRegular : MiniminionTypeBehaviour
{
    private static ScriptableObjectPool<MiniminionTypeBehaviourRegular> mRegularPool;

    public static void InitialisePool()
    {
        mRegularPool = new ScriptableObjectPool<MiniminionTypeBehaviourRegular>(sDefaultPoolSize);
    }

    protected override MiniminionTypeBehaviour GetFromPool()
    {
        return mRegularPool.GetFromPool();
    }

    public override void DestroyInstance()
    {
        mRegularPool.ReturnToPool(this, true);
    }

    private void OnDestroy()
    {
        // When this object is destroyed, the pool drops its reference to it.
        mRegularPool.RemoveReference(this);
    }
}
