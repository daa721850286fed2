// Stand-in of the Unity engine: the physics scene, its fixed step (bodies, contacts, trigger and collision messages) and its queries.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Engine
	{
		static partial void PhysicsStep()
		{
			if (Physics.autoSimulation)
				PhysicsWorld.Step(Time.fixedDeltaTime);
		}

		static partial void PhysicsReset()
		{
			PhysicsWorld.Reset();
		}
	}

	internal static class PhysicsWorld
	{
		const float k_ContactTolerance = 0.001f;
		const int k_ResolvePasses = 4;

		struct PairKey : System.IEquatable<PairKey>
		{
			public readonly Collider a;
			public readonly Collider b;

			public PairKey(Collider a, Collider b)
			{
				this.a = a;
				this.b = b;
			}

			public bool Equals(PairKey other)
			{
				return (ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b)) || (ReferenceEquals(a, other.b) && ReferenceEquals(b, other.a));
			}

			public override bool Equals(object obj)
			{
				return obj is PairKey && Equals((PairKey)obj);
			}

			public override int GetHashCode()
			{
				return a.GetInstanceID() ^ b.GetInstanceID();
			}
		}

		class Entry
		{
			public Collider collider;
			public Rigidbody body;
			public PhysicsShape shape;
			public Bounds bounds;
			public int layer;
		}

		class Contact
		{
			public Collider a;
			public Collider b;
			public Rigidbody bodyA;
			public Rigidbody bodyB;
			public bool trigger;
			public List<GameObject> targetsA;
			public List<GameObject> targetsB;
			public Vector3 normal;
			public float separation;
			public Vector3 point;
			public Vector3 relativeVelocity;
			public float impulse;
		}

		static readonly List<Collider> s_Colliders = new List<Collider>();
		static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();
		static readonly List<Joint> s_Joints = new List<Joint>();
		static Dictionary<PairKey, Contact> s_Contacts = new Dictionary<PairKey, Contact>();
		static readonly HashSet<PairKey> s_IgnoredPairs = new HashSet<PairKey>();
		static readonly uint[] s_LayerCollisions = NewLayerMatrix();

		static uint[] NewLayerMatrix()
		{
			uint[] matrix = new uint[32];
			for (int i = 0; i < 32; i++)
				matrix[i] = 0xFFFFFFFF;
			return matrix;
		}

		internal static void Reset()
		{
			s_Colliders.Clear();
			s_Bodies.Clear();
			s_Joints.Clear();
			s_Contacts.Clear();
			s_IgnoredPairs.Clear();
			for (int i = 0; i < 32; i++)
				s_LayerCollisions[i] = 0xFFFFFFFF;
			Physics.ResetSettings();
		}

		internal static void Register(Collider c)
		{
			if (!s_Colliders.Contains(c))
				s_Colliders.Add(c);
		}

		internal static void Register(Rigidbody rb)
		{
			if (!s_Bodies.Contains(rb))
				s_Bodies.Add(rb);
		}

		internal static void Register(Joint joint)
		{
			if (!s_Joints.Contains(joint))
				s_Joints.Add(joint);
		}

		static HashSet<PairKey> SolveJoints()
		{
			HashSet<PairKey> unjoined = null;
			for (int i = 0; i < s_Joints.Count; i++)
			{
				Joint joint = s_Joints[i];
				if (joint.m_Destroyed)
				{
					s_Joints.RemoveAt(i);
					i--;
					continue;
				}
				if (!joint.gameObject.activeInHierarchy)
					continue;
				Rigidbody body = (Rigidbody)joint.gameObject.GetComponent(typeof(Rigidbody));
				Rigidbody other = joint.connectedBody;
				if (body == null || (!ReferenceEquals(other, null) && other == null))
					continue;
				if (!body.isKinematic)
					joint.Solve(body);
				else
					joint.CaptureRestPose();
				if (other != null && !joint.enableCollision)
				{
					if (unjoined == null)
						unjoined = new HashSet<PairKey>();
					foreach (Collider a in body.Colliders())
					{
						foreach (Collider b in other.Colliders())
							unjoined.Add(new PairKey(a, b));
					}
				}
			}
			return unjoined;
		}

		internal static void IgnoreCollision(Collider a, Collider b, bool ignore)
		{
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
				return;
			PairKey key = new PairKey(a, b);
			if (ignore)
				s_IgnoredPairs.Add(key);
			else
				s_IgnoredPairs.Remove(key);
		}

		internal static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
			{
				Debug.LogError("IgnoreLayerCollision: layer numbers must be between 0 and 31");
				return;
			}
			if (ignore)
			{
				s_LayerCollisions[layer1] &= ~(1u << layer2);
				s_LayerCollisions[layer2] &= ~(1u << layer1);
			}
			else
			{
				s_LayerCollisions[layer1] |= 1u << layer2;
				s_LayerCollisions[layer2] |= 1u << layer1;
			}
		}

		internal static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31)
				return false;
			return (s_LayerCollisions[layer1] & (1u << layer2)) == 0;
		}

		static IEnumerable<Collider> ActiveColliders()
		{
			for (int i = 0; i < s_Colliders.Count; i++)
			{
				Collider c = s_Colliders[i];
				if (c.m_Destroyed)
				{
					s_Colliders.RemoveAt(i);
					i--;
					continue;
				}
				if (c.isActiveInWorld)
					yield return c;
			}
		}

		internal static void Step(float dt)
		{
			if (dt <= 0f)
				return;
			Vector3 gravity = Physics.gravity;
			for (int i = 0; i < s_Bodies.Count; i++)
			{
				Rigidbody rb = s_Bodies[i];
				if (rb.m_Destroyed)
				{
					s_Bodies.RemoveAt(i);
					i--;
					continue;
				}
				if (rb.gameObject.activeInHierarchy)
					rb.Integrate(dt, gravity);
			}

			HashSet<PairKey> jointed = SolveJoints();
			List<Entry> entries = new List<Entry>();
			foreach (Collider c in ActiveColliders())
			{
				Rigidbody body = c.attachedRigidbody;
				if (body != null && !body.detectCollisions)
					continue;
				Entry e = new Entry();
				e.collider = c;
				e.body = body;
				e.shape = c.GetShape();
				e.bounds = e.shape.bounds;
				e.bounds.Expand(k_ContactTolerance * 2f);
				e.layer = c.gameObject.layer & 31;
				entries.Add(e);
			}

			Dictionary<PairKey, Contact> current = new Dictionary<PairKey, Contact>();
			List<Contact> solid = new List<Contact>();
			for (int i = 0; i < entries.Count; i++)
			{
				Entry a = entries[i];
				for (int j = i + 1; j < entries.Count; j++)
				{
					Entry b = entries[j];
					if (a.body == null && b.body == null)
						continue;
					if (a.body != null && ReferenceEquals(a.body, b.body))
						continue;
					if ((s_LayerCollisions[a.layer] & (1u << b.layer)) == 0)
						continue;
					if (!a.bounds.Intersects(b.bounds))
						continue;
					bool trigger = a.collider.isTrigger || b.collider.isTrigger;
					bool dynamicA = a.body != null && !a.body.isKinematic;
					bool dynamicB = b.body != null && !b.body.isKinematic;
					if (!trigger && !dynamicA && !dynamicB)
						continue;
					PairKey key = new PairKey(a.collider, b.collider);
					if (s_IgnoredPairs.Count > 0 && s_IgnoredPairs.Contains(key))
						continue;
					if (jointed != null && jointed.Contains(key))
						continue;
					Vector3 normal;
					float separation = PhysicsGeometry.Separation(ref a.shape, ref b.shape, out normal);
					if (trigger ? separation > 0f : separation > k_ContactTolerance)
						continue;
					Contact contact = new Contact();
					contact.a = a.collider;
					contact.b = b.collider;
					contact.bodyA = a.body;
					contact.bodyB = b.body;
					contact.trigger = trigger;
					contact.normal = normal;
					contact.separation = separation;
					contact.point = PhysicsGeometry.ContactPoint(ref a.shape, ref b.shape);
					contact.relativeVelocity = Velocity(b.body) - Velocity(a.body);
					Contact previous;
					if (s_Contacts.TryGetValue(key, out previous) && ReferenceEquals(previous.a, b.collider))
					{
						contact.a = b.collider;
						contact.b = a.collider;
						contact.bodyA = b.body;
						contact.bodyB = a.body;
						contact.normal = -normal;
						contact.relativeVelocity = -contact.relativeVelocity;
					}
					contact.targetsA = Targets(contact.a, contact.bodyA, trigger);
					contact.targetsB = Targets(contact.b, contact.bodyB, trigger);
					current[key] = contact;
					if (!trigger)
						solid.Add(contact);
				}
			}

			for (int pass = 0; pass < k_ResolvePasses; pass++)
			{
				foreach (Contact contact in solid)
					Resolve(contact);
			}

			Dictionary<PairKey, Contact> previousContacts = s_Contacts;
			s_Contacts = current;
			foreach (KeyValuePair<PairKey, Contact> pair in previousContacts)
			{
				if (!current.ContainsKey(pair.Key) && !(pair.Value.trigger && (!pair.Value.a.isActiveInWorld || !pair.Value.b.isActiveInWorld)))
					Send(pair.Value, "Exit", true);
			}
			foreach (KeyValuePair<PairKey, Contact> pair in current)
				Send(pair.Value, previousContacts.ContainsKey(pair.Key) ? "Stay" : "Enter", false);
		}

		static Vector3 Velocity(Rigidbody body)
		{
			return body != null && !body.m_Destroyed ? body.velocity : Vector3.zero;
		}

		static void Resolve(Contact contact)
		{
			if (contact.a.m_Destroyed || contact.b.m_Destroyed || !contact.a.isActiveInWorld || !contact.b.isActiveInWorld)
				return;
			Rigidbody bodyA = contact.bodyA;
			Rigidbody bodyB = contact.bodyB;
			float invA = bodyA != null && !bodyA.m_Destroyed ? bodyA.inverseMass : 0f;
			float invB = bodyB != null && !bodyB.m_Destroyed ? bodyB.inverseMass : 0f;
			float total = invA + invB;
			if (total <= 0f)
				return;
			if (invA > 0f && invB > 0f && bodyA.IsSleeping() != bodyB.IsSleeping())
			{
				bodyA.WakeUp();
				bodyB.WakeUp();
			}
			PhysicsShape shapeA = contact.a.GetShape();
			PhysicsShape shapeB = contact.b.GetShape();
			Vector3 normal;
			float separation = PhysicsGeometry.Separation(ref shapeA, ref shapeB, out normal);
			if (separation > k_ContactTolerance)
				return;
			if (separation < 0f)
			{
				float depth = -separation;
				if (invA > 0f)
				{
					Vector3 push = Vector3.Scale(normal * (depth * invA / total), bodyA.PositionMask());
					bodyA.transform.position += push;
				}
				if (invB > 0f)
				{
					Vector3 push = Vector3.Scale(-normal * (depth * invB / total), bodyB.PositionMask());
					bodyB.transform.position += push;
				}
			}
			Vector3 velocityA = invA > 0f ? bodyA.velocity : Vector3.zero;
			Vector3 velocityB = invB > 0f ? bodyB.velocity : Vector3.zero;
			float approach = Vector3.Dot(velocityA - velocityB, normal);
			if (approach >= 0f)
				return;
			float impulse = -approach / total;
			if (invA > 0f)
				bodyA.SetVelocityFromSolver(Vector3.Scale(velocityA + normal * (impulse * invA), bodyA.PositionMask()));
			if (invB > 0f)
				bodyB.SetVelocityFromSolver(Vector3.Scale(velocityB - normal * (impulse * invB), bodyB.PositionMask()));
			contact.impulse += impulse;
		}

		static List<GameObject> Targets(Collider c, Rigidbody body, bool trigger)
		{
			List<GameObject> targets = new List<GameObject>(2);
			if (trigger || body == null)
				targets.Add(c.gameObject);
			if (body != null && (!trigger || body.gameObject != c.gameObject))
				targets.Add(body.gameObject);
			return targets;
		}

		static void Send(Contact contact, string phase, bool exiting)
		{
			if (contact.trigger)
			{
				string message = "OnTrigger" + phase;
				SendTo(contact.targetsA, message, contact.b);
				SendTo(contact.targetsB, message, contact.a);
				return;
			}
			string name = "OnCollision" + phase;
			ContactPoint[] pointsA = exiting ? new ContactPoint[0] : new[] { new ContactPoint(contact.point, contact.normal, contact.a, contact.b, contact.separation) };
			ContactPoint[] pointsB = exiting ? new ContactPoint[0] : new[] { new ContactPoint(contact.point, -contact.normal, contact.b, contact.a, contact.separation) };
			if (HasReceiver(contact.targetsA))
				SendTo(contact.targetsA, name, new Collision(contact.b, pointsA, contact.relativeVelocity, contact.normal * contact.impulse));
			if (HasReceiver(contact.targetsB))
				SendTo(contact.targetsB, name, new Collision(contact.a, pointsB, -contact.relativeVelocity, -contact.normal * contact.impulse));
		}

		static bool HasReceiver(List<GameObject> targets)
		{
			foreach (GameObject go in targets)
			{
				if (!go.m_Destroyed && go.activeInHierarchy)
					return true;
			}
			return false;
		}

		static void SendTo(List<GameObject> targets, string message, object argument)
		{
			foreach (GameObject go in targets)
			{
				if (go.m_Destroyed || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c is MonoBehaviour && !c.m_Destroyed && go.activeInHierarchy)
						Engine.InvokeMessage(c, message, argument, false);
				}
			}
		}

		static bool HitsTriggers(QueryTriggerInteraction interaction)
		{
			return interaction == QueryTriggerInteraction.Collide || (interaction == QueryTriggerInteraction.UseGlobal && Physics.queriesHitTriggers);
		}

		static List<Collider> Candidates(int layerMask, QueryTriggerInteraction interaction)
		{
			bool triggers = HitsTriggers(interaction);
			List<Collider> result = new List<Collider>();
			foreach (Collider c in ActiveColliders())
			{
				if ((layerMask & (1 << (c.gameObject.layer & 31))) == 0)
					continue;
				if (c.isTrigger && !triggers)
					continue;
				result.Add(c);
			}
			return result;
		}

		internal static List<RaycastHit> ShapeCastAll(PhysicsShape query, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction interaction, bool reportStartOverlaps = true)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			if (direction.sqrMagnitude < 1e-12f || float.IsNaN(maxDistance) || maxDistance < 0f)
				return hits;
			Vector3 dir = direction.normalized;
			Bounds swept = query.bounds;
			if (!float.IsInfinity(maxDistance))
				swept.Encapsulate(ShapeMoved(query, dir * maxDistance).bounds);
			foreach (Collider c in Candidates(layerMask, interaction))
			{
				PhysicsShape target = c.GetShape();
				if (!float.IsInfinity(maxDistance) && !swept.Intersects(target.bounds))
					continue;
				float distance;
				Vector3 normal;
				Vector3 point;
				bool inside;
				if (!CastAgainst(ref query, dir, maxDistance, ref target, out distance, out normal, out point, out inside))
				{
					if (inside && reportStartOverlaps && !(query.kind == ShapeKind.Sphere && query.radius <= 0f))
						hits.Add(new RaycastHit(c, Vector3.zero, -dir, 0f));
					continue;
				}
				hits.Add(new RaycastHit(c, point, normal, distance));
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits;
		}

		static PhysicsShape ShapeMoved(PhysicsShape shape, Vector3 offset)
		{
			shape.center += offset;
			shape.p0 += offset;
			shape.p1 += offset;
			return shape;
		}

		static bool CastAgainst(ref PhysicsShape query, Vector3 dir, float maxDistance, ref PhysicsShape target, out float distance, out Vector3 normal, out Vector3 point, out bool inside)
		{
			point = Vector3.zero;
			if (query.kind == ShapeKind.Sphere)
			{
				if (!target.Cast(query.center, dir, query.radius, maxDistance, out distance, out normal, out inside))
					return false;
				point = query.center + dir * distance - normal * query.radius;
				if (query.radius <= 0f && !target.isRound)
					point = query.center + dir * distance;
				return true;
			}
			distance = 0f;
			normal = Vector3.zero;
			Vector3 away;
			float separation = PhysicsGeometry.Separation(ref query, ref target, out away);
			inside = separation < 0f;
			if (inside)
				return false;
			float t = 0f;
			for (int i = 0; i < 256; i++)
			{
				if (separation <= 1e-4f)
				{
					PhysicsShape moved = ShapeMoved(query, dir * t);
					distance = t;
					normal = away;
					point = target.ClosestPoint(moved.ClosestPoint(target.center));
					return true;
				}
				if (separation > 1e6f)
					return false;
				t += separation;
				if (t > maxDistance)
					return false;
				PhysicsShape next = ShapeMoved(query, dir * t);
				separation = PhysicsGeometry.Separation(ref next, ref target, out away);
				if (separation < 0f)
				{
					t = Mathf.Max(0f, t + separation);
					separation = 0f;
				}
			}
			return false;
		}

		internal static bool ShapeCast(PhysicsShape query, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction interaction)
		{
			List<RaycastHit> hits = ShapeCastAll(query, direction, maxDistance, layerMask, interaction, false);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		internal static int ToArray(List<RaycastHit> hits, RaycastHit[] results)
		{
			int count = Mathf.Min(hits.Count, results.Length);
			for (int i = 0; i < count; i++)
				results[i] = hits[i];
			return count;
		}

		internal static List<Collider> Overlap(PhysicsShape query, int layerMask, QueryTriggerInteraction interaction, bool firstOnly)
		{
			List<Collider> result = new List<Collider>();
			Bounds queryBounds = query.bounds;
			foreach (Collider c in Candidates(layerMask, interaction))
			{
				PhysicsShape target = c.GetShape();
				if (!queryBounds.Intersects(target.bounds))
					continue;
				Vector3 normal;
				if (PhysicsGeometry.Separation(ref query, ref target, out normal) <= 0f)
				{
					result.Add(c);
					if (firstOnly)
						break;
				}
			}
			return result;
		}

		internal static int ToArray(List<Collider> colliders, Collider[] results)
		{
			int count = Mathf.Min(colliders.Count, results.Length);
			for (int i = 0; i < count; i++)
				results[i] = colliders[i];
			return count;
		}
	}
}
