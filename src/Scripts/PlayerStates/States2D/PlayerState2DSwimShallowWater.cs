/*
 * A 2D shallow-water state that mostly drives an animator sub-state. Each update it jumps on a
 * jump trigger, and it falls back to a fall, idle or motion state once the ShallowWaterTracker
 * reports the player out of shallow water. Otherwise it chooses between move and idle from
 * horizontal speed. Fixed-update transitions are delegated to Common2DTransitions.
 */
using UnityEngine;

[System.Serializable]
public class PlayerState2DSwimShallowWater : PlayerState {
    /// <summary>
    /// Compared with absolute X velocity: 0.03 counts as idle, 0.1 as moving.
    /// </summary>
    private static readonly float sIdleThreshold = 0.05f;

    private ShallowWaterTracker mShallowWaterTracker;
    private Animator mAnimator;

    public override void StateStart() {
        base.StateStart();

        // Looked up once at start; IsInShallowWater relies on it being found.
        mShallowWaterTracker = logic.GetComponentInChildren<ShallowWaterTracker>();
    }

    public override void StateEnter(CharState fromState) {
        // Fetched on each entry and reused by StateUpdate and StateExit.
        mAnimator = MyPlayerXFModels.GetAnimatorCurrent();
        statesCommon.Common2DMain.StateEnterCheck(fromState, this);

        StateEnterStartDefaultAnimation(fromState, this);
    }

    public override void StateUpdate() {

        //input check
        if (jump.isJumpTriggered()) {
            stateLogic.SetState(states.State2DJump);
            return;
        }

        if (!IsInShallowWater()) {
            stateLogic.SetState(GetPlayerState2DFallIdleOrMotion());
            return;
        }

        if (Mathf.Abs(logic.VelocityCache.GetVelocityX()) > sIdleThreshold) {
            PlayerAnimationHash.ParameterAnimationSubStateSwimUnderwater.SetInt(mAnimator, (int)PlayerAnimationSubStateSwimUnderwater2D.ASS2D_Idle_Move);
        } else {
            PlayerAnimationHash.ParameterAnimationSubStateSwimUnderwater.SetInt(mAnimator, (int)PlayerAnimationSubStateSwimUnderwater2D.ASS2D_Idle_Idle);
        }
    }

    public override void StateFixedUpdate() {
        base.StateFixedUpdate();

        if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions()) return;
    }

    public override void StateExit(CharState intoState) {
        // The idle reset is skipped when the model's object is inactive in the hierarchy.
        if (mAnimator.gameObject.activeInHierarchy) {
            PlayerAnimationHash.ParameterAnimationSubStateSwimUnderwater.SetInt(mAnimator, (int)PlayerAnimationSubStateSwimUnderwater2D.ASS2D_Idle_Idle);
        }

        statesCommon.Common2DMain.StateExitCheck(intoState, this);
    }

    public bool IsInShallowWater() {
        return mShallowWaterTracker.IsInShallowWater();
    }
}
