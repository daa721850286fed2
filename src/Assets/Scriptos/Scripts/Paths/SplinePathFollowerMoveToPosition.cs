using UnityEngine;

[RequireComponent(typeof(SplinePath))]
public class SplinePathFollowerMoveToPosition : MonoBehaviour
{
	public PathFollowerAgent PathFollowerAgent;
	[Tooltip("Height of the arc between the start and the target position, along world up")]
	public float ArcHeight;
	public float MinDistance = 0.01f;

	private SplinePath mSplinePath;

	private void Awake()
	{
		mSplinePath = this.GetComponentWithAssert<SplinePath>();
	}

	public bool MoveToPosition(Vector3 targetPosition)
	{
		if (!PathFollowerAgent)
		{
			return false;
		}

		if (!mSplinePath)
		{
			mSplinePath = this.GetComponentWithAssert<SplinePath>();
		}

		Vector3 startPosition = PathFollowerAgent.transform.position;
		if ((targetPosition - startPosition).sqrMagnitude < MinDistance * MinDistance)
		{
			return false;
		}

		BezierSpline spline = mSplinePath.Spline ? mSplinePath.Spline : mSplinePath.GetComponentWithAssert<BezierSpline>();
		if (spline.ControlPointCount != 4)
		{
			spline.Reset();
		}

		Vector3 arc = Vector3.up * ArcHeight;
		Transform splineTransform = spline.transform;
		spline.SetControlPoint(0, splineTransform.InverseTransformPoint(startPosition));
		spline.SetControlPoint(1, splineTransform.InverseTransformPoint(Vector3.Lerp(startPosition, targetPosition, 1.0f / 3.0f) + arc));
		spline.SetControlPoint(2, splineTransform.InverseTransformPoint(Vector3.Lerp(startPosition, targetPosition, 2.0f / 3.0f) + arc));
		spline.SetControlPoint(3, splineTransform.InverseTransformPoint(targetPosition));
		mSplinePath.UpdatePath();

		PathFollower.InitialiseParams followerParams = PathFollowerAgent.Params;
		followerParams.Path = mSplinePath;
		followerParams.Progress = 0.0f;
		followerParams.Inverted = false;
		followerParams.StartRunning = true;
		PathFollowerAgent.Initialise(followerParams);

		return true;
	}
}
