// Stand-in of the Unity engine: GeometryUtility.
using System;

namespace UnityEngine
{
	public static class GeometryUtility
	{
		// Planes in the order left, right, bottom, top, near, far, normals pointing into the frustum.
		public static Plane[] CalculateFrustumPlanes(Matrix4x4 worldToProjectionMatrix)
		{
			Plane[] planes = new Plane[6];
			CalculateFrustumPlanes(worldToProjectionMatrix, planes);
			return planes;
		}

		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			return CalculateFrustumPlanes(camera.projectionMatrix * camera.worldToCameraMatrix);
		}

		public static void CalculateFrustumPlanes(Matrix4x4 worldToProjectionMatrix, Plane[] planes)
		{
			Vector4 row0 = worldToProjectionMatrix.GetRow(0);
			Vector4 row1 = worldToProjectionMatrix.GetRow(1);
			Vector4 row2 = worldToProjectionMatrix.GetRow(2);
			Vector4 row3 = worldToProjectionMatrix.GetRow(3);
			planes[0] = PlaneFrom(row3 + row0);
			planes[1] = PlaneFrom(row3 - row0);
			planes[2] = PlaneFrom(row3 + row1);
			planes[3] = PlaneFrom(row3 - row1);
			planes[4] = PlaneFrom(row3 + row2);
			planes[5] = PlaneFrom(row3 - row2);
		}

		static Plane PlaneFrom(Vector4 coefficients)
		{
			Vector3 normal = coefficients;
			float length = normal.magnitude;
			if (length == 0f)
				return new Plane(Vector3.zero, 0f);
			Plane plane = new Plane();
			plane.normal = normal / length;
			plane.distance = coefficients.w / length;
			return plane;
		}

		// False only when the box lies wholly outside one of the planes.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 center = bounds.center;
			Vector3 extents = bounds.extents;
			for (int i = 0; i < planes.Length; i++)
			{
				Vector3 n = planes[i].normal;
				float radius = extents.x * MathF.Abs(n.x) + extents.y * MathF.Abs(n.y) + extents.z * MathF.Abs(n.z);
				if (planes[i].GetDistanceToPoint(center) + radius < 0f)
					return false;
			}
			return true;
		}
	}
}
