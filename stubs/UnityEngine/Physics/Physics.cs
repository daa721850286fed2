// Stand-in of the Unity engine: Physics, the global settings and queries of the physics scene.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		static readonly Vector3 k_DefaultGravity = new Vector3(0f, -9.81f, 0f);

		public static Vector3 gravity { get; set; } = k_DefaultGravity;
		public static bool queriesHitTriggers { get; set; } = true;
		public static bool queriesHitBackfaces { get; set; }
		public static bool autoSimulation { get; set; } = true;
		public static bool autoSyncTransforms { get; set; }
		public static float defaultContactOffset { get; set; } = 0.01f;
		public static float bounceThreshold { get; set; } = 2f;
		public static float sleepThreshold { get; set; } = 0.005f;
		public static int defaultSolverIterations { get; set; } = 6;
		public static int defaultSolverVelocityIterations { get; set; } = 1;
		public static float defaultMaxAngularSpeed { get; set; } = 7f;

		internal static void ResetSettings()
		{
			gravity = k_DefaultGravity;
			queriesHitTriggers = true;
			queriesHitBackfaces = false;
			autoSimulation = true;
			autoSyncTransforms = false;
			defaultContactOffset = 0.01f;
			bounceThreshold = 2f;
			sleepThreshold = 0.005f;
			defaultSolverIterations = 6;
			defaultSolverVelocityIterations = 1;
			defaultMaxAngularSpeed = 7f;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction triggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return PhysicsWorld.ShapeCast(PhysicsShape.Sphere(origin, 0f), direction, out hitInfo, maxDistance, layerMask, triggerInteraction);
		}

		public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			RaycastHit hit;
			return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return RaycastNonAlloc(ray.origin, ray.direction, results, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return PhysicsWorld.ToArray(PhysicsWorld.ShapeCastAll(PhysicsShape.Sphere(origin, 0f), direction, maxDistance, layerMask, queryTriggerInteraction), results);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return PhysicsWorld.ShapeCast(PhysicsShape.Sphere(origin, radius), direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return SphereCast(ray.origin, radius, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return PhysicsWorld.ToArray(PhysicsWorld.ShapeCastAll(PhysicsShape.Sphere(origin, radius), direction, maxDistance, layerMask, queryTriggerInteraction), results);
		}

		public static int SphereCastNonAlloc(Ray ray, float radius, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return SphereCastNonAlloc(ray.origin, radius, ray.direction, results, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static int CapsuleCastNonAlloc(Vector3 point1, Vector3 point2, float radius, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return PhysicsWorld.ToArray(PhysicsWorld.ShapeCastAll(PhysicsShape.Capsule(point1, point2, radius), direction, maxDistance, layerMask, queryTriggerInteraction), results);
		}

		public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return PhysicsWorld.ToArray(PhysicsWorld.Overlap(PhysicsShape.Sphere(position, radius), layerMask, queryTriggerInteraction, false), results);
		}

		public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation = default(Quaternion), int mask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return PhysicsWorld.ToArray(PhysicsWorld.Overlap(PhysicsShape.Box(center, orientation, halfExtents), mask, queryTriggerInteraction, false), results);
		}

		public static int OverlapCapsuleNonAlloc(Vector3 point0, Vector3 point1, float radius, Collider[] results, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return PhysicsWorld.ToArray(PhysicsWorld.Overlap(PhysicsShape.Capsule(point0, point1, radius), layerMask, queryTriggerInteraction, false), results);
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return PhysicsWorld.Overlap(PhysicsShape.Sphere(position, radius), layerMask, queryTriggerInteraction, true).Count > 0;
		}

		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return PhysicsWorld.Overlap(PhysicsShape.Capsule(start, end, radius), layerMask, queryTriggerInteraction, true).Count > 0;
		}

		public static bool ComputePenetration(Collider colliderA, Vector3 positionA, Quaternion rotationA, Collider colliderB, Vector3 positionB, Quaternion rotationB, out Vector3 direction, out float distance)
		{
			direction = Vector3.zero;
			distance = 0f;
			if (colliderA == null || colliderB == null)
				return false;
			PhysicsShape a = colliderA.GetShape(positionA, rotationA);
			PhysicsShape b = colliderB.GetShape(positionB, rotationB);
			Vector3 normal;
			float separation = PhysicsGeometry.Separation(ref a, ref b, out normal);
			if (separation >= 0f)
				return false;
			direction = normal;
			distance = -separation;
			return true;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			PhysicsWorld.IgnoreCollision(collider1, collider2, ignore);
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			PhysicsWorld.IgnoreLayerCollision(layer1, layer2, ignore);
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return PhysicsWorld.GetIgnoreLayerCollision(layer1, layer2);
		}
	}
}
