/*
 * Holds the helper objects shared by groups of player states and wires them to the PlayerLogic.
 * MyStart stores the logic and starts 13 of the 19 helpers; Common2DMain, Common2DDead,
 * CommonLayleeThrow, CommonRollAttack and both JumpOn helpers are not started here. OnDestroy and
 * DoReset reach smaller subsets, and the boost method reads input through the stored logic.
 */
using UnityEngine;

[System.Serializable]
public class PlayerStatesCommon
{
    [Header("Bounce")]
    public PlayerState2DMainCommon Common2DMain;
    public PlayerState2DSwimUnderwaterCommon Common2DSwimUnderwater;
    public PlayerState2DNettingCommon Common2DNetting;
    public PlayerState2DSwingingRopeCommon Common2DSwingingRope;
    public PlayerState2DZipwireCommon Common2DZipwire;
    public PlayerState2DScrewThisCommon Common2DScrewThis;
    public PlayerState2DDeadCommon Common2DDead;
    public PlayerStateCarryCommon CommonCarry;
    public PlayerState2DPickupCommon Common2DPickup;
    public PlayerState3DPickupCommon Common3DPickup;
    public PlayerStateLayleeThrowCommon CommonLayleeThrow;
    public PlayerStateFallCommon CommonFall;
    public PlayerStateRollAttackCommon CommonRollAttack;
    public PlayerState3DPushPullCommon Common3DPushPull;
    public PlayerState3DSwimSurfaceCommon Common3DSwimSurface;
    public PlayerState2DJumpOnCommon Common2DJumpOn;
    public PlayerState3DJumpOnCommon Common3DJumpOn;
    public PlayerState2DGrappleCannonCommon Common2DGrappleCannon;
    public PlayerState2DCommonTransitions Common2DTransitions;

    #region Private Variables

    /// <summary>
    /// Null until MyStart runs. BoostHorizontalVelocityBasedOnDPadDirection dereferences it, so
    /// that method must not be called before MyStart.
    /// </summary>
    private PlayerLogic mPlayerLogic;

    #endregion Private Variables

    #region Public Methods
    public void MyStart(PlayerLogic logic)
    {
        mPlayerLogic = logic;
        // The fall helper is started without the logic; every other helper started here receives
        // it.
        CommonFall.MyStart();
        Common2DNetting.MyStart(logic);
        Common2DSwingingRope.MyStart(logic);
        Common2DZipwire.MyStart(logic);
        Common2DScrewThis.MyStart(logic);
        Common2DGrappleCannon.MyStart(logic);
        Common2DTransitions.MyStart(logic);
        Common2DSwimUnderwater.MyStart(logic);
        CommonCarry.MyStart(logic);
        Common2DPickup.MyStart(logic);
        Common3DPickup.MyStart(logic);
        Common3DPushPull.MyStart(logic);
        Common3DSwimSurface.MyStart(logic);
    }

    public void OnDestroy()
    {
        Common2DZipwire.OnDestroy();
        Common2DScrewThis.OnDestroy();
        Common2DGrappleCannon.MyOnDestroy();
        Common2DPickup.OnDestroy();
        Common3DPickup.OnDestroy();
        CommonCarry.OnDestroy();
    }

    public void DoReset()
    {
        Common2DZipwire.DoReset();
        CommonCarry.DoReset();
        Common2DGrappleCannon.DoReset();
    }

    /// <summary>
    /// With a current max speed of 8 and a multiplier of 1.5, holding Right sets X velocity to 12
    /// and holding Left sets it to -12. If both are held, Right wins. With neither held, the
    /// velocity is left unchanged.
    /// </summary>
    public void BoostHorizontalVelocityBasedOnDPadDirection(float boostMultiplier)
    {
        var dPadState = mPlayerLogic.InputStore.MoveStick.DPad;
        if (dPadState.Left.IsHeld || dPadState.Right.IsHeld)
        {
            var boostSpeed = mPlayerLogic.SpeedSets.GetCurrentMaxSpeed() * boostMultiplier;
            var currentJumpOnTimeScaledSpeed = dPadState.Right.IsHeld ? boostSpeed : -boostSpeed;
            mPlayerLogic.VelocityCache.SetVelocityX(currentJumpOnTimeScaledSpeed);
        }
    }

    #endregion Public Methods

}
