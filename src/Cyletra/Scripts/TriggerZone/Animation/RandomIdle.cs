/*
 * While in the state, writes a random idle variant into the Idles integer after each random
 * interval. Entering the state resets Idles to 0.
 */
using UnityEngine;

public class RandomIdle : StateMachineBehaviour
{
    public float MinIdleInterval        = 0.1f;
    public float MaxIdleInterval        = 1f;

    public int MaxNumberOfIdles         = 2;

    /// <summary>
    /// First countdown before an idle is picked; it is reloaded from the interval range each time
    /// the countdown reports zero.
    /// </summary>
    float mTimeTilNextIdle              = 0.2f;

    public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        // Set Idles start value
        animator.SetInteger( "Idles", 0 );
    }


    public override void OnStateUpdate( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
        if ( MoveMath.CountdownToZero( ref mTimeTilNextIdle ) )
        {
            mTimeTilNextIdle        = UnityEngine.Random.Range( MinIdleInterval, MaxIdleInterval );

            // Integer Random.Range excludes its upper bound, so the +1 makes MaxNumberOfIdles
            // reachable: with 2, results are 1 or 2, never 0.
            int aNumberOfIdles      = UnityEngine.Random.Range( 1, MaxNumberOfIdles + 1 );
            animator.SetInteger( "Idles", aNumberOfIdles );
        }
    }
}
