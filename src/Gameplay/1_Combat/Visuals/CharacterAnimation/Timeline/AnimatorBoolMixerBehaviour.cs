/*
 * Track mixer that keeps at most one animator bool on at a time. Each frame it picks the input
 * clip with the highest weight above 0.5. When that choice changes, it turns the previous
 * parameter off and the new one on. lastParameterId carries the choice between frames, with -1
 * meaning none.
 */
using UnityEngine;
using UnityEngine.Playables;

using System;
using Object = UnityEngine.Object;

public class AnimatorBoolMixerBehaviour : PlayableBehaviour
{
    int lastParameterId = -1;

    public override void ProcessFrame( Playable playable, FrameData info, object playerData )
    {
        Animator animator = playerData as Animator;

        if ( !animator )
            return;

        var activeParamId = -1;
        // A clip must strictly exceed 0.5. With weights 0.3 and 0.7 the second clip wins, while at
        // an even 0.5/0.5 crossfade no clip qualifies and the previous bool is cleared.
        var maxWeight = 0.5f;

        var clipCount = playable.GetInputCount();

        for ( var i = 0; i < clipCount; i++ )
        {
            var weight = playable.GetInputWeight( i );
            if ( maxWeight < weight )
            {
                maxWeight = weight;
                var scriptPlayable = (ScriptPlayable<AnimatorBoolBehaviour>)playable.GetInput( i );
                var clip = scriptPlayable.GetBehaviour();
                activeParamId = clip.parameterId;
            }
        }

        if ( activeParamId != lastParameterId )
        {
            if ( lastParameterId != -1 )
            {
                // disable previous parameter
                animator.SetBool( lastParameterId, false );
            }

            if ( activeParamId != -1 )
            {
                // enable next parameter
                animator.SetBool( activeParamId, true );
            }

            lastParameterId = activeParamId;
        }
    }
}
