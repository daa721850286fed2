/*
 * Per-frame stepped tweener. Each Update advances the step tween and adds its offset to the
 * transform. When a step ends, the main tween moves on by one StepDuration; while the main tween
 * runs, the step restarts, otherwise the component turns itself off.
 */
using UnityEngine;

public class SteppedSimpleTweener : SteppedSimpleTweenerBase
{
    protected override void Awake()
    {
        base.Awake();
    }

    private void Update()
    {
        mStepTween.TweenValue();

        SimpleTweenerHelpers.AddValue( transform, TweenerType, mStepTween.GetOffset() );

        if( !mStepTween.IsTweening() )
        {
            // The main tween only counts whole steps, so it moves on by exactly one StepDuration
            // whatever delays the step had.
            mMainTween.TweenValue( StepDuration );
            if( mMainTween.IsTweening() )
            {
                // Passing the time that overran the finished step into the restart keeps later
                // steps from drifting.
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
