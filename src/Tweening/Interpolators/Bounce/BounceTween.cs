/*
 * Bounce easing. EaseOut is four joined parabolas; EaseIn mirrors it in both time and value; InOut
 * runs EaseIn over the first half and EaseOut over the second. GetInvert swaps In and Out and
 * leaves InOut unchanged.
 */
using UnityEngine;

public class BounceTween : TweenInterpolator
{
    public override float GetT( float elapsedTime, float duration, ETweens ease )
    {
        switch( ease )
        {
            case ETweens.InBounce:
            {
                return EaseIn( elapsedTime, duration );
            }
            case ETweens.OutBounce:
            {
                return EaseOut( elapsedTime, duration );
            }
            case ETweens.InOutBounce:
            {
                // Each half plays its curve at double speed and is scaled into 0..0.5 or 0.5..1.
                if( elapsedTime < duration * 0.5f )
                    return EaseIn( elapsedTime * 2.0f, duration ) * 0.5f;
                else
                    return 0.5f + EaseOut( elapsedTime * 2.0f - duration, duration ) * 0.5f;
            }
        }
        // Ease types outside the bounce family yield 0.
        return 0.0f;
    }

    private float EaseIn( float time, float duration )
    {
        // Mirrors time so the curve's end becomes its start, then flips the value.
        time = duration - time;
        return 1.0f - EaseOut( time, duration );
    }

    private float EaseOut( float time, float duration )
    {
        // Time is normalised inside the condition. The segments break at 1/2.75, 2/2.75 and
        // 2.5/2.75, and each one re-centres time on its own bounce before adding its floor height.
        // Example: time 1 lands in the last segment, 1 - 0.9545 = 0.04545, 7.5625*0.002066 +
        // 0.984375 = 1.0.
        if( ( time /= duration ) < ( 1 / 2.75f ) )
        {
            return 7.5625f * Mathf.Pow( time, 2f );
        }
        else if( time < ( 2 / 2.75f ) )
        {
            time -= ( 1.5f / 2.75f );
            return 7.5625f * Mathf.Pow( time, 2f ) + 0.75f;
        }
        else if( time < ( 2.5f / 2.75f ) )
        {
            time -= ( 2.25f / 2.75f );
            return 7.5625f * Mathf.Pow( time, 2f ) + 0.9375f;
        }
        else
        {
            time -= ( 2.625f / 2.75f );
            return 7.5625f * Mathf.Pow( time, 2f ) + 0.984375f;
        }
    }

    public override bool IsSuitableEaseType( ETweens easeType )
    {
        return easeType == ETweens.InBounce
            || easeType == ETweens.OutBounce
            || easeType == ETweens.InOutBounce;
    }

    public override ETweens GetInvert( ETweens easeType )
    {
        if( easeType == ETweens.InBounce )
            return ETweens.OutBounce;
        else if( easeType == ETweens.OutBounce )
            return ETweens.InBounce;

        return easeType;
    }
}
