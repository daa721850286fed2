/*
 * Picks the Transform in a blackboard list whose position lies furthest from the agent and writes
 * it, its position and its distance to whichever outputs are bound. An empty list ends the action
 * with success and writes nothing.
 */
using System.ComponentModel;
using NodeCanvas.Framework;
using UnityEngine;

[Category("Transform")]
public class GetFurthestPoint : ActionTask<Transform>
{
	protected override string info { get { return base.info + " : " + agentInfo; } }

	[BlackboardOnly]
	public BBParameter<System.Collections.Generic.List<Transform>> points;

	[BlackboardOnly]
	public BBParameter<Transform> saveAsTransform;

	[BlackboardOnly]
	public BBParameter<Vector3> saveAsVector3;

	[BlackboardOnly]
	public BBParameter<float> saveDistanceAs;

	protected override void OnExecute()
	{
		if (points.value.Count == 0)
		{
			EndAction();

			return;
		}

		Transform closestTransform = points.value[0];
		// The first entry seeds the running maximum so the loop starts at index one; comparisons
		// use the value SquareDistance returns, and the square root is taken only for the saved
		// distance.
		float maxDistance = agent.transform.position.SquareDistance(points.value[0].transform.position);

        for (int i = 1; i < points.value.Count; i++)
        {
			float distance = agent.transform.position.SquareDistance(points.value[i].transform.position);

			// The strict comparison keeps the earliest entry when two points are equally far.
			if (distance > maxDistance)
			{
				closestTransform = points.value[i];
				maxDistance = distance;
			}
		}

		if (!saveAsTransform.isNone) { saveAsTransform.value = closestTransform; }
		if (!saveAsVector3.isNone) { saveAsVector3.value = closestTransform.transform.position; }
		if (!saveDistanceAs.isNone) { saveDistanceAs.value = Mathf.Sqrt(maxDistance); }

		EndAction();
	}
}
