using System;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Motion on a sticky surface. Pushes the sticky gravity set, widens the ground check and applies
/// depth-scaled drag until the surface tracker stops reporting sticky.
/// </summary>
[Serializable]
public class PlayerState2DMotionSticky : PlayerState
{
    public float GroundCheckDistance;
    
    [FormerlySerializedAs("AnimationMotionLerpSpeed")]
    public float AnimationBlendStrength = 10f;
    public AnimationCurve DragOverDepth;

    Animator mAnimator;
    float mLerpAnimatorMotion;

    public override void StateEnter(CharState fromState)
    {
        base.StateEnter(fromState);
        
        states.Common.Common2DMain.StateEnterCheck(fromState, this);
        StateEnterStartDefaultAnimation(fromState, this);

        gravitySets.Push(gravitySets.Gravity2DSticky);
        mAnimator = MyPlayerXFModels.GetAnimatorCurrent();
        // Seeded from the current speed mix so the blend doesn't start from zero on entry.
        mLerpAnimatorMotion = motion.CalculateSpeedMixForAnimatorMotion();
        
        // Sometimes the player lands on the ground slightly into the sticky area leading
        // them to be detected as not sticking whilst their feet are still physically overlapping.
        // As such we need to force a larger ground check distance to join them in unison.
        ground.SetOverrideGroundCheckDistance(true, GroundCheckDistance);
    }

    public override void StateUpdate()
    {
        base.StateUpdate();

        UpdateAnimatorMotion();

        // Jump wins over crouch, then attack, then screw-this.
        if (inputStore.Jump.isPressedDown)
        {
            logic.StateLogic.SetState(GetPlayerState2DJump());
        }
        else if (states.State2DCrouch.IsMoveActivated())
        {
            logic.StateLogic.SetState(states.State2DCrouchSticky);
        } else if (IsInputPressedDownRecently(inputStore.BasicAttack, 0.2f))
        {
            // An attack pressed within the last 0.2 seconds is still accepted.
            logic.StateLogic.SetState(states.State2DBasicAttackSticky);
        } else if (statesCommon.Common2DScrewThis.TryEnterState())
        {
            // Do nothing.
        }

        states.Common.CommonCarry.StateUpdate(this, CarryBehaviourFlag.CanPick | CarryBehaviourFlag.CanThrow);
    }

    public override void StateFixedUpdate()
    {
        base.StateFixedUpdate();

        if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
        {
            return;
        }

        // Drag is applied before the surface check, so the frame that leaves still gets drag.
        UpdateDrag();

        if (!logic.ObjectSurfaceTracker.IsOnStickySurface())
        {
            logic.StateLogic.SetState(GetPlayerState2DIdleOrMotion());
            return;
        }
    }

    void UpdateDrag()
    {
        var velocity = velocityCache.GetVelocityX();
        var depth = logic.MyStickyAreaTracker.GetStickyDepth();
        // Opposes x velocity, scaled by depth. Velocity 4 with a curve value of 0.5 adds -2
        // external velocity.
        var drag = -velocity * DragOverDepth.Evaluate(depth);
        velocityCache.AddToExternalVelocity(Vector3.right * drag);
    }

    public void UpdateAnimatorMotion()
    {
        // Mathf.Lerp clamps t to 0..1, so at 60fps with strength 10 about 0.17 of the gap closes
        // per frame, and long frames snap to the target.
        mLerpAnimatorMotion = Mathf.Lerp(mLerpAnimatorMotion, motion.CalculateSpeedMixForAnimatorMotion(), Time.deltaTime * AnimationBlendStrength);
        PlayerAnimationHash.Parameter2DMotionBTBlend.SetFloat(mAnimator, mLerpAnimatorMotion);
        PlayerAnimationHash.ParameterStickyGooDepth.SetFloat(mAnimator, logic.MyStickyAreaTracker.GetNormalizedStickyDepth());
    }

    public override void StateExit(CharState intoState)
    {
        base.StateExit(intoState);
        
        states.Common.Common2DMain.StateExitCheck(intoState, this);
        
        // Reset the character controller ground check distance.
        ground.SetOverrideGroundCheckDistance(false, 0);
        // Matches the push in StateEnter.
        gravitySets.Pop(gravitySets.Gravity2DSticky);
        // Assume this is the same mAnimator from the StateEnter as we shouldn't be changing it.
        if (mAnimator.isActiveAndEnabled)
        {
            PlayerAnimationHash.ParameterStickyGooDepth.SetFloat(mAnimator, 0);
        }
    }
}
