/*
 * Two bee transition targets: a point at a fixed progress along a movement path, and a transform's
 * live world position.
 */
using UnityEngine;

public class BeeTransitionTargetPath : IBeeTransitionTarget
{
	public MovementPath Path;
	public float Progress;

	public Vector3 GetPosition()
	{
		return Path.GetPoint(Progress);
	}
}

public class BeeTransitionTargetTransform : IBeeTransitionTarget
{
	public Transform Transform;

	public Vector3 GetPosition()
	{
		return Transform.position;
	}
}
