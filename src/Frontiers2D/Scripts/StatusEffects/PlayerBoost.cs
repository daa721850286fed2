/*
 * Status effect that raises the player's 2D maximum speed along a curve. On each physics step it
 * hands the current boost amount to the motion component and keeps the value that comes back. The
 * curve advances by a delta time that is scaled while the player is airborne. The boost ends when
 * the player turns around or the curve's last key is reached, and the effect activates only in 2D
 * scenes.
 */
using UnityEngine;

public class PlayerBoost : PlayerStatusEffect
{
    public DevBool IsLoggingEnabled;

    private float mBoostDirection;
    private float mCurrentBoostAmount;
    PlayerBoostData mPlayerBoostData;
    private float mBoostCountup;

    public PlayerBoost(StatusEffectData data) : base(data)
    {
    }

    public override bool Activate(StatusEffects owner, Attack.AttackHitInfo? hitInfo)
    {
        base.Activate(owner, hitInfo);

        if (!DestroyableMonoBehaviourSingleton<WorldInfo>.exists || !DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D)
        {
            return false;
        }

        mPlayerBoostData = (PlayerBoostData)mBaseData;
        mPlayerBoostData.Duration = -1f;
        mBoostCountup = 0;
        // Every step compares the player's facing sign with the one recorded here, and any change
        // cancels the boost.
        mBoostDirection = mPlayerLogic.Rotate.GetSignOfFacedDirection2DInX();

        mCurrentBoostAmount = GetBoostAmountFromCurve(0);

        BoostStart();

        return true;
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();
        BoostFixedUpdate();
    }

    public string DevGetPlayerStatsMessage()
    {
        // The middle figure is 1 on the ground and equals the in-air multiplier otherwise.
        return "Boost: Duration=" +  mBoostCountup.ToString("0.00") + 
                        ", durSpeedMult = "+(GetDeltaTime()/Time.deltaTime) + 
                        ", with boost curve value = " + GetBoostAmountFromCurve(mBoostCountup).ToString("0.000");
    }


    private void BoostFixedUpdate()
    {
        float signOfCurrentDirection = mPlayerLogic.Rotate.GetSignOfFacedDirection2DInX();
        if (mBoostDirection != signOfCurrentDirection)
        {
            Deactivate();
            return;
        }

        mCurrentBoostAmount = mPlayerLogic.Motion.AttemptToBoostMaxSpeed2DNextFixedUpdate(mCurrentBoostAmount);

        if (UpdateBoostAmountFromCurve())
        {
            Deactivate();
        }
    }

    private void BoostStart()
    {
        mCurrentBoostAmount = mPlayerLogic.Motion.AttemptToBoostMaxSpeed2DNextFixedUpdate(mCurrentBoostAmount);
    }

    private float GetBoostAmountFromCurve(float t)
    {
        return mPlayerBoostData.BoostCurve.Evaluate(t);
    }

    private bool UpdateBoostAmountFromCurve()
    {
        float deltaTime = GetDeltaTime();
        float oldCurveAmt = GetBoostAmountFromCurve(mBoostCountup);
        float newCurveAmt = GetBoostAmountFromCurve(mBoostCountup + deltaTime);

        // The ratio keeps any change the motion component made to the amount while still following
        // the curve; for example, current 1.6, old 2 and new 1 give 0.8. An old value of zero
        // would mean dividing by zero, so the new curve value is used directly.
        if (oldCurveAmt == 0)
        {
            // long ease in with speed 0? just override
             mCurrentBoostAmount = newCurveAmt;         
        }
        else
        {
            mCurrentBoostAmount = (mCurrentBoostAmount / oldCurveAmt) * newCurveAmt;
        }

        mBoostCountup += deltaTime;
        bool endBoost = IsGreaterThanOrEqualToEnd(mPlayerBoostData.BoostCurve, mBoostCountup);
        
        return endBoost;
        
    }

    /**
     * If the player is not grounded, time dialation applies.
     **/
    public float GetDeltaTime()
    {
        bool isGrounded = mPlayerLogic.MyPlayerAsk.IsGrounded();
        float usBaseDeltaTime = Time.deltaTime;

        // For example, a 0.02 step with InAirTimescaleMultiplier 0.5 advances the curve by 0.01 in
        // the air, so the curve plays at half speed.
        return isGrounded
            ? usBaseDeltaTime
            : usBaseDeltaTime * mPlayerBoostData.InAirTimescaleMultiplier;
    }

    private bool IsGreaterThanOrEqualToEnd(AnimationCurve animationCurve, float time)
    {
        // An empty curve counts as finished at once; otherwise the boost ends at the last key's
        // time.
        if (animationCurve.length == 0)
        {
            return true;
        }

        Keyframe keyframe = animationCurve[animationCurve.length - 1];
        return time >= keyframe.time;
    }
}
