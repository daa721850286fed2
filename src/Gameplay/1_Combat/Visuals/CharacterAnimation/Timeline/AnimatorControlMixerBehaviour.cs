/*
 * Track mixer that drives integer animator parameters. Each frame the input with the highest
 * weight above 0.5 supplies a parameter hash and value, which are written only when either differs
 * from the last write. When no input qualifies, nothing is written and the animator keeps its last
 * value.
 */
using UnityEngine;
using UnityEngine.Playables;

using System;
using Object = UnityEngine.Object;

public class AnimatorControlMixerBehaviour : PlayableBehaviour
{
    int lastPropertyId = -1;
    int lastPropertyValue = -1;

    public override void ProcessFrame( Playable playable, FrameData info, object playerData )
    {
        Animator animator = playerData as Animator;

        if ( !animator )
            return;

        var activePropertyId = -1;
        var activePropertyValue = -1;
        var maxWeight = 0.5f;

        var clipCount = playable.GetInputCount();

        for ( var i = 0; i < clipCount; i++ )
        {
            var weight = playable.GetInputWeight( i );
            if ( maxWeight < weight )
            {
                maxWeight = weight;
                var scriptPlayable = (ScriptPlayable<AnimatorControlBehaviour>)playable.GetInput( i );
                var clip = scriptPlayable.GetBehaviour();
                activePropertyId = clip.propertyId;
                activePropertyValue = clip.propertyValue;
            }
        }

        // The last pair is kept through gaps. Clip A (id 5, value 2), then an empty stretch, then
        // A again sends SetInteger once, not twice.
        if ( activePropertyId != -1 )
        {
            if ( activePropertyId != lastPropertyId
                 || activePropertyValue != lastPropertyValue )
            {
                lastPropertyId = activePropertyId;
                lastPropertyValue = activePropertyValue;
                animator.SetInteger( activePropertyId, activePropertyValue );
            }
        }
    }
}
