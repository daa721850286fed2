/*
 * Physics-step variant of the simple tweener. Each FixedUpdate it advances the tween without an
 * explicit time step and pushes the offset through the RigidbodyMover rather than the transform.
 */
using UnityEngine;
 using Rewired.UI.ControlMapper;

[RequireComponent(typeof(RigidbodyMover))]
public class SimpleTweenerFixedUpdate : SimpleTweenerBase
{
    private RigidbodyMover mRigidbodyMover;

    protected override void Awake()
    {
        base.Awake();
        mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
        // Without a mover the component stays disabled, so FixedUpdate never runs with a null
        // mover.
        if( !mRigidbodyMover )
        {
            enabled = false;
        }
    }

    private void FixedUpdate()
    {
        mTween.TweenValue();

        SimpleTweenerHelpers.AddValue( mRigidbodyMover, TweenerType, mTween.GetOffset() );

        // Disabling stops FixedUpdate until DoReset restores the starting enabled state.
        if( !mTween.IsTweening() )
        {
            enabled = false;
        }
    }
}
