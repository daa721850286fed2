/*
 * Base for zipwire knockback states. It tweens the player backwards along the wire and then hands
 * control back to the grind or hang state chosen by the subclass. The tween is set up once in
 * StateStart and gets new endpoints on each entry. Each fixed update snaps the tween value onto
 * the wire, then moves the rigidbody by the difference.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class PlayerState2DZipwireKnockback : PlayerState
{
    private TweenVector3 mKnockbackTween = new TweenVector3();

    public override void StateStart()
    {
        // Duration is distance over speed; the defaults of 5 and 10 give 0.5.
        mKnockbackTween.ChangeTweenParameters(new TweenParams()
        {
            Duration = statesCommon.Common2DZipwire.KnockbackDistance / statesCommon.Common2DZipwire.KnockbackSpeed,
            Ease = statesCommon.Common2DZipwire.KnockbackEaseType,
            Mode = TweenMode.Once,
        });
        // Stopped at start, so the tween does not run before the first entry.
        mKnockbackTween.Stop();
    }

    public override void StateEnter(CharState fromState)
    {
        statesCommon.Common2DMain.StateEnterCheck(fromState, this);
        statesCommon.Common2DZipwire.StateEnterCheck(fromState, this);

        logic.MyPlayerTongue.InterruptTongue();

        // The target is KnockbackDistance behind the player, against the wire's direction vector.
        var toPosition = logic.transform.position - statesCommon.Common2DZipwire.TouchingZipwire.GetDirectionVector() * statesCommon.Common2DZipwire.KnockbackDistance;
        mKnockbackTween.ChangeTweenParameters(logic.transform.position, toPosition);
	}

	public override void StateUpdate()
	{
        statesCommon.Common2DZipwire.StateUpdate(this);
    }

    public override void StateFixedUpdate()
    {
        // Must be called to conditionally run common code
        base.StateFixedUpdate();

        if (statesCommon.Common2DTransitions.EvaluateFixedUpdateTransitions())
        {
            return;
        }

        var position = logic.transform.position;
        // The tween point is projected onto the wire, so the knockback path never leaves the line.
        var moveToPosition = statesCommon.Common2DZipwire.GetClosestPositionOnZipwire(mKnockbackTween.TweenValue());
        MyRigidbodyMover.AddToPosition(moveToPosition - position);

        // Control returns only after the tween ends and the hit recovery window has closed.
        if (!mKnockbackTween.IsTweening() && !logic.MyPlayerAttackable.RecoveryWindowIsActive)
        {
            stateLogic.SetState(GetMotionState());
        }
    }

    public override void StateExit(CharState intoState)
    {
        // The tween is stopped before the common exit checks run, so an early exit leaves no tween
        // running.
        mKnockbackTween.Stop();

        statesCommon.Common2DMain.StateExitCheck(intoState, this);
        statesCommon.Common2DZipwire.StateExitCheck(intoState, this);
    }

    protected abstract CharState GetMotionState();
}
