/*
 * Advances the shared tween by frame time in Update and adds each resulting offset to the local
 * transform. It turns itself off once the tween reports it is no longer running.
 */
using UnityEngine;

public class SimpleTweener : SimpleTweenerBase
{
    protected override void Awake()
    {
        base.Awake();
    }

    private void Update()
    {
        UpdateTween( Time.deltaTime );
    }

    public void CompleteTween()
    {
        // Advances by the tween's remaining time so the tween ends in a single step.
        UpdateTween( mTween.RemainingTime );
    }

    private void UpdateTween( float deltaTime )
    {
        mTween.TweenValue( deltaTime );

        SimpleTweenerHelpers.AddValue( transform, TweenerType, mTween.GetOffset() );

        if( !mTween.IsTweening() )
        {
            // Disabling stops Update. DoReset in the base restores the enabled state so the tween
            // can play again.
            enabled = false;
        }
    }
}
