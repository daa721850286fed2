/*
 * Holds the player leaning against a wall they push into, checking each frame a priority-ordered
 * list of exits: jump, underwater swim, attack, netting, fall, crouch, slip slope and freefall.
 * Return to idle or motion waits for a minimum lean time and for the wall push to stop, so a brief
 * lean still shows.
 */
using System;
using Rewired;
using UnityEngine;

[Serializable]
public class PlayerState2DWallLean : PlayerState 
{
    [Header ("Minimum Lean Duration (whilst idle)")]
	public float PriorToIdleCheckMinimumLeanDuration           = 0.23f;

    private float mPriorToIdleCheckMinimumLeanCountdown;
    
    public override void StateEnter (CharState fromState) 
    {
        states.Common.Common2DMain.StateEnterCheck(fromState, this);

        StateEnterStartDefaultAnimation(fromState, this, null);

		logic.MyPlayerTongue.InterruptTongue();

        // Restarted on every entry, so each lean gets the full minimum duration.
        mPriorToIdleCheckMinimumLeanCountdown = PriorToIdleCheckMinimumLeanDuration;
    }
    
    public override void StateUpdate ()
    {
        MoveMath.CountdownToZero(ref mPriorToIdleCheckMinimumLeanCountdown);

        if (jump.isJumpTriggered (false)) 
        {
            stateLogic.SetState(states.State2DJump);
        } 
        else if (statesCommon.Common2DSwimUnderwater.IsUnderwaterDepthIndicatingSwimEnter()) 
        {
            stateLogic.SetState(GetPlayerState2DSwimUnderwaterIdle());
        } 
        else if (states.State2DBasicAttack.TryEnterStandOrRollAttackState()) 
        {
            
        }
        else if (statesCommon.Common2DNetting.IsMoveActivated (false))
        {
            stateLogic.SetState(states.State2DNettingMotion);
        }
        else if (states.State2DFall.IsFallRequired())
        {
            stateLogic.SetState(states.State2DFall);
        }
        else if (states.State2DCrouch.IsMoveActivated ()) 
        {
            stateLogic.SetState(states.State2DCrouch);
        }
        else if(states.State2DSlipSlope.IsMoveActivated(false))
        {
            stateLogic.SetState(states.State2DSlipSlope);
        }
        else if (states.State2DFreefall.TryEnterState())
        {
            // Intentionally blank
        }
        else if (mPriorToIdleCheckMinimumLeanCountdown == 0 && !IsLeanRequired ()) 
        {
            stateLogic.SetState(GetPlayerState2DIdleOrMotion());
        }
    }

    
    public override void StateFixedUpdate ()
    {
        base.StateFixedUpdate();
        if(statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
            return;
    }
    
    public override void StateExit (CharState intoState) 
    {
        states.Common.Common2DMain.StateExitCheck(intoState, this);
    }
    
    private bool IsLeanRequired () 
    {
        return logic.Wall.IsPushingAgainstWall ();
    }

    /// <summary>
    /// Lets other states enter the lean and report whether they did, like the TryEnterState calls
    /// used above.
    /// </summary>
    public bool TryEnterState ()
    {
        if(IsLeanRequired())
        {
            stateLogic.SetState(states.State2DWallLean);
            return true;
        }
        return false;
    }
}
