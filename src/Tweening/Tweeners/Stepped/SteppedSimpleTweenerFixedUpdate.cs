/*
 * Physics-step variant of the stepped tweener. It runs the same step and main tween cycle in
 * FixedUpdate and applies the offsets through a RigidbodyMover.
 */
using UnityEngine;

[RequireComponent(typeof(RigidbodyMover))]
public class SteppedSimpleTweenerFixedUpdate : SteppedSimpleTweenerBase
{
    private RigidbodyMover mRigidbodyMover;

    protected override void Awake()
    {
        base.Awake();
        // The mover is fetched after base.Awake, which has already built the tweens.
        mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
    }

    private void FixedUpdate()
    {
        mStepTween.TweenValue();

        SimpleTweenerHelpers.AddValue( mRigidbodyMover, TweenerType, mStepTween.GetOffset() );

        if( !mStepTween.IsTweening() )
        {
            // The main tween moves on by exactly one StepDuration per completed step, independent
            // of the step's delays.
            mMainTween.TweenValue( StepDuration );
            if( mMainTween.IsTweening() )
            {
                // Carrying the overrun into the restart keeps the steps aligned with the fixed
                // timestep.
                float overtime = mStepTween.Overtime;
                mStepTween.RestartTween( overtime );
            }
            else
            {
                enabled = false;
            }    
        }
    }
}
