/*
 * Maps elapsed time over a duration to an eased fraction for a given ease. The factory returns one
 * shared static instance per ease family, so the In, Out and InOut variants share an object and
 * the ease is passed in on each GetT call. Only curve-based easing gets a new instance on each
 * request. Tweens ask IsSuitableEaseType to decide whether they can keep the interpolator they
 * already hold.
 */
using UnityEngine;

public abstract class TweenInterpolator
{
    #region Interpolators Public properties
    /// <summary>
    /// Shared across every tween of a family, so any state stored in one of these is seen by all of
    /// those tweens.
    /// </summary>
    private static readonly LinearTween mLinear = new LinearTween();
    private static readonly SinTween mSin = new SinTween();
    private static readonly QuadTween mQuad = new QuadTween();
    private static readonly QuarticTween mQuartic = new QuarticTween();
    private static readonly CubicTween mCubic = new CubicTween();
    private static readonly BounceTween mBounce = new BounceTween();
    private static readonly ElasticTween mElastic = new ElasticTween();
    #endregion

    #region Static Methods New Inteface Public
    public static TweenInterpolator CreateInterpolator(AnimationCurve animationCurve)
    {
        return new AnimationCurveTween(animationCurve);
    }

    /// <summary>
    /// A curve type builds a curve interpolator from the curve carried in tweenCurve; any other
    /// type goes through the ease switch.
    /// </summary>
    public static TweenInterpolator CreateInterpolator(TweenCurve tweenCurve)
    {
        if(tweenCurve.TweenType == ETweens.AnimationCurve)
        {
            return CreateInterpolator(tweenCurve.AnimationCurve);                 
        }
        return CreateInterpolator(tweenCurve.TweenType);              
    }

    public static TweenInterpolator CreateInterpolator(ETweens ease)
    {
        switch (ease)
        {
            case ETweens.Linear:
                return mLinear;
            //Sin
            case ETweens.InSine:
            case ETweens.OutSine:
            case ETweens.InOutSine:
                return mSin;
            //Quad
            case ETweens.InQuad:
            case ETweens.OutQuad:
            case ETweens.InOutQuad:
                return mQuad;

            //Cubic
            case ETweens.InCubic:
            case ETweens.OutCubic:
            case ETweens.InOutCubic:
                return mCubic;
            //Quartic
            case ETweens.InQuart:
            case ETweens.OutQuart:
            case ETweens.InOutQuart:
                return mQuartic;
            //Bounce
            case ETweens.InBounce:
            case ETweens.OutBounce:
            case ETweens.InOutBounce:
                return mBounce;
            //Elastic
            case ETweens.InElastic:
            case ETweens.OutElastic:
            case ETweens.InOutElastic:
                return mElastic;
            // Any ease not listed, including AnimationCurve, falls back to linear.
            default: return mLinear;
        }
    }
    #endregion

    #region Abstract Methods
    /// <summary>
    /// Takes time, not a fraction, so callers convert progress back to seconds, as Tween.EvaluateT
    /// does.
    /// </summary>
    public abstract float GetT(float elapsedTime, float duration, ETweens ease);
    public abstract bool IsSuitableEaseType(ETweens easeType);
    #endregion

    #region Virtual methods
    /// <summary>
    /// The default keeps the ease unchanged, so PingPongSymmetric flips the easing only for
    /// interpolators that override this.
    /// </summary>
    public virtual ETweens GetInvert(ETweens easeType) { return easeType; }
    #endregion
}
