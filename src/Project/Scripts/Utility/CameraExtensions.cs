/*
 * Computes a perspective camera's view-rectangle size at a given depth and how far a point lies
 * outside that rectangle.
 */
using UnityEngine;

public static class CameraExtensions
{
	public static Vector2 GetFrustumSizeAtDistance(this Camera camera, float distance)
	{
		// With fieldOfView 60 and distance 10: 2 × 10 × tan 30° ≈ 11.55 high, and at aspect 16/9
		// about 20.5 wide.
		float height = 2f * distance * Mathf.Tan(camera.fieldOfView * .5f * Mathf.Deg2Rad);
		return new Vector2(height * camera.aspect, height);
	}

	public static float GetDistanceFromViewport(this Camera camera, Vector3 position)
	{
		Vector3 positionInCameraSpace = camera.transform.InverseTransformPoint(position);
		float distanceInCameraSpace = Mathf.Abs(positionInCameraSpace.z);

		Vector2 frustumAtPositionDistance = camera.GetFrustumSizeAtDistance(distanceInCameraSpace);
		Vector3 viewportCenter = new Vector3(0f, 0f, distanceInCameraSpace);
		// A box of zero depth at the point's own |z|, so points inside the view rectangle give 0,
		// while points behind the camera lie 2|z| away in z.
		Bounds viewportBounds = new Bounds(viewportCenter, frustumAtPositionDistance);
		float boundsDistance = viewportBounds.Distance(positionInCameraSpace);

		return boundsDistance;
	}
}
