/*
 * Assigns path-following params to a PathFollowerAgent and reports the offset from this object to
 * its point on the path.
 */
using UnityEngine;

public class PathFollowerParameters : CustomizableComponentParameters<PathFollowerAgent>
{
	public PathFollower.InitialiseParams Params;

	public override void Apply(PathFollowerAgent pathF)
	{
		pathF.Params = Params;
	}

	public override Vector3 GetPositionOffset()
	{
	    // With no valid path the offset is zero; otherwise the tween, timed from the path length,
	    // eases Progress to pick the point on the path.
	    if (Params.Path && Params.Path.IsValid())
	    {
            TweenParams tweeningParams = Params.TweeningParams;
            tweeningParams.Duration = Params.TraversalParams.GetDuration(Params.Path.PathLength);
            TweenFloat tweenFloat = new TweenFloat(0.0f, 1.0f, tweeningParams);
            var pointOnTrack = Params.Path.GetPoint(tweenFloat.EvaluateT(Params.Progress));
            return pointOnTrack - transform.position;
        }
	    return Vector3.zero;
    }
}
