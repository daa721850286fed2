using UnityEngine;

public static class BoundsExtensions
{
	public static float Distance(this Bounds bounds, Vector3 point)
	{
		return Mathf.Sqrt(bounds.SqrDistance(point));
	}
}
