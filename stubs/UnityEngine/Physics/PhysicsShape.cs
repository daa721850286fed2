// Stand-in of the Unity engine: the world-space shapes of colliders (sphere, capsule, oriented box) and their geometry.
using System;

namespace UnityEngine
{
	internal enum ShapeKind { Sphere, Capsule, Box }

	internal struct PhysicsShape
	{
		public ShapeKind kind;
		public Vector3 center;
		public Vector3 p0;
		public Vector3 p1;
		public float radius;
		public Vector3 ax0;
		public Vector3 ax1;
		public Vector3 ax2;
		public Vector3 half;

		public bool isRound
		{
			get { return kind != ShapeKind.Box; }
		}

		public static PhysicsShape Sphere(Vector3 center, float radius)
		{
			PhysicsShape s = new PhysicsShape();
			s.kind = ShapeKind.Sphere;
			s.center = center;
			s.p0 = center;
			s.p1 = center;
			s.radius = Mathf.Max(0f, radius);
			return s;
		}

		public static PhysicsShape Capsule(Vector3 point0, Vector3 point1, float radius)
		{
			PhysicsShape s = new PhysicsShape();
			s.kind = ShapeKind.Capsule;
			s.center = (point0 + point1) * 0.5f;
			s.p0 = point0;
			s.p1 = point1;
			s.radius = Mathf.Max(0f, radius);
			return s;
		}

		public static PhysicsShape Box(Vector3 center, Quaternion rotation, Vector3 halfExtents)
		{
			PhysicsShape s = new PhysicsShape();
			s.kind = ShapeKind.Box;
			s.center = center;
			s.p0 = center;
			s.p1 = center;
			Quaternion q = rotation.x == 0f && rotation.y == 0f && rotation.z == 0f && rotation.w == 0f ? Quaternion.identity : Quaternion.Normalize(rotation);
			s.ax0 = q * Vector3.right;
			s.ax1 = q * Vector3.up;
			s.ax2 = q * Vector3.forward;
			s.half = new Vector3(Mathf.Abs(halfExtents.x), Mathf.Abs(halfExtents.y), Mathf.Abs(halfExtents.z));
			return s;
		}

		public Vector3 Axis(int i)
		{
			return i == 0 ? ax0 : (i == 1 ? ax1 : ax2);
		}

		public Bounds bounds
		{
			get
			{
				if (isRound)
				{
					Vector3 r = new Vector3(radius, radius, radius);
					Bounds b = new Bounds();
					b.SetMinMax(Vector3.Min(p0, p1) - r, Vector3.Max(p0, p1) + r);
					return b;
				}
				Vector3 e = new Vector3(
					half.x * Mathf.Abs(ax0.x) + half.y * Mathf.Abs(ax1.x) + half.z * Mathf.Abs(ax2.x),
					half.x * Mathf.Abs(ax0.y) + half.y * Mathf.Abs(ax1.y) + half.z * Mathf.Abs(ax2.y),
					half.x * Mathf.Abs(ax0.z) + half.y * Mathf.Abs(ax1.z) + half.z * Mathf.Abs(ax2.z));
				return new Bounds(center, e * 2f);
			}
		}

		public Vector3 ToLocal(Vector3 p)
		{
			Vector3 d = p - center;
			return new Vector3(Vector3.Dot(d, ax0), Vector3.Dot(d, ax1), Vector3.Dot(d, ax2));
		}

		public Vector3 ToWorld(Vector3 local)
		{
			return center + ax0 * local.x + ax1 * local.y + ax2 * local.z;
		}

		public Vector3 ClosestPointOnCore(Vector3 p)
		{
			if (kind == ShapeKind.Box)
			{
				Vector3 l = ToLocal(p);
				return ToWorld(new Vector3(Mathf.Clamp(l.x, -half.x, half.x), Mathf.Clamp(l.y, -half.y, half.y), Mathf.Clamp(l.z, -half.z, half.z)));
			}
			float t;
			return PhysicsGeometry.ClosestPointOnSegment(p, p0, p1, out t);
		}

		public Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 core = ClosestPointOnCore(p);
			Vector3 d = p - core;
			float dist = d.magnitude;
			if (dist <= radius)
				return p;
			return core + d * (radius / dist);
		}

		// Hit of a ray (unit direction) or of a sphere of radius castRadius moved along it; fails when the origin starts inside.
		public bool Cast(Vector3 origin, Vector3 direction, float castRadius, float maxDistance, out float distance, out Vector3 normal, out bool startsInside)
		{
			distance = 0f;
			normal = Vector3.zero;
			float r = radius + castRadius;
			startsInside = (origin - ClosestPointOnCore(origin)).sqrMagnitude < r * r - 1e-9f || (r == 0f && kind == ShapeKind.Box && PhysicsGeometry.InsideBoxStrict(ToLocal(origin), half));
			if (startsInside)
				return false;
			float t;
			bool hit;
			if (isRound)
				hit = PhysicsGeometry.RayCapsule(origin, direction, p0, p1, r, out t);
			else if (castRadius <= 0f)
			{
				Vector3 n;
				hit = PhysicsGeometry.RayBox(ToLocal(origin), new Vector3(Vector3.Dot(direction, ax0), Vector3.Dot(direction, ax1), Vector3.Dot(direction, ax2)), half, out t, out n);
				if (hit && t <= maxDistance)
				{
					distance = t;
					normal = ax0 * n.x + ax1 * n.y + ax2 * n.z;
					return true;
				}
				return false;
			}
			else
				hit = RayRoundedBox(origin, direction, castRadius, out t);
			if (!hit || t > maxDistance)
				return false;
			distance = t;
			Vector3 q = origin + direction * t;
			Vector3 d = q - ClosestPointOnCore(q);
			normal = d.sqrMagnitude > 1e-12f ? d.normalized : -direction;
			return true;
		}

		bool RayRoundedBox(Vector3 origin, Vector3 direction, float r, out float distance)
		{
			distance = float.PositiveInfinity;
			Vector3 lo = ToLocal(origin);
			Vector3 ld = new Vector3(Vector3.Dot(direction, ax0), Vector3.Dot(direction, ax1), Vector3.Dot(direction, ax2));
			float t;
			Vector3 n;
			for (int i = 0; i < 3; i++)
			{
				Vector3 h = half;
				h[i] += r;
				if (PhysicsGeometry.RayBox(lo, ld, h, out t, out n) && t < distance)
					distance = t;
			}
			for (int i = 0; i < 3; i++)
			{
				int j = (i + 1) % 3;
				int k = (i + 2) % 3;
				for (int sj = -1; sj <= 1; sj += 2)
				{
					for (int sk = -1; sk <= 1; sk += 2)
					{
						Vector3 a = Vector3.zero;
						a[j] = sj * half[j];
						a[k] = sk * half[k];
						Vector3 b = a;
						a[i] = -half[i];
						b[i] = half[i];
						if (PhysicsGeometry.RayCapsule(lo, ld, a, b, r, out t) && t < distance)
							distance = t;
					}
				}
			}
			return !float.IsPositiveInfinity(distance);
		}
	}

	internal static class PhysicsGeometry
	{
		public static Vector3 AnyPerpendicular(Vector3 v)
		{
			if (v.sqrMagnitude < 1e-12f)
				return Vector3.up;
			Vector3 c = Vector3.Cross(v, Vector3.up);
			if (c.sqrMagnitude < 1e-8f * v.sqrMagnitude)
				c = Vector3.Cross(v, Vector3.right);
			return c.normalized;
		}

		public static bool InsideBoxStrict(Vector3 local, Vector3 half)
		{
			return Mathf.Abs(local.x) < half.x && Mathf.Abs(local.y) < half.y && Mathf.Abs(local.z) < half.z;
		}

		public static Vector3 ClosestPointOnSegment(Vector3 p, Vector3 a, Vector3 b, out float t)
		{
			Vector3 ab = b - a;
			float len2 = ab.sqrMagnitude;
			if (len2 < 1e-12f)
			{
				t = 0f;
				return a;
			}
			t = Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
			return a + ab * t;
		}

		public static void ClosestPointsSegmentSegment(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
		{
			Vector3 d1 = q1 - p1;
			Vector3 d2 = q2 - p2;
			Vector3 r = p1 - p2;
			float a = d1.sqrMagnitude;
			float e = d2.sqrMagnitude;
			float f = Vector3.Dot(d2, r);
			float s;
			float t;
			const float eps = 1e-12f;
			if (a <= eps && e <= eps)
			{
				c1 = p1;
				c2 = p2;
				return;
			}
			if (a <= eps)
			{
				s = 0f;
				t = Mathf.Clamp01(f / e);
			}
			else
			{
				float c = Vector3.Dot(d1, r);
				if (e <= eps)
				{
					t = 0f;
					s = Mathf.Clamp01(-c / a);
				}
				else
				{
					float b = Vector3.Dot(d1, d2);
					float denom = a * e - b * b;
					s = denom > eps * a * e ? Mathf.Clamp01((b * f - c * e) / denom) : 0f;
					t = (b * s + f) / e;
					if (t < 0f)
					{
						t = 0f;
						s = Mathf.Clamp01(-c / a);
					}
					else if (t > 1f)
					{
						t = 1f;
						s = Mathf.Clamp01((b - c) / a);
					}
				}
			}
			c1 = p1 + d1 * s;
			c2 = p2 + d2 * t;
		}

		// Slab test in the box's own frame; fails when the origin is inside.
		public static bool RayBox(Vector3 origin, Vector3 direction, Vector3 half, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			float tMin = float.NegativeInfinity;
			float tMax = float.PositiveInfinity;
			int axis = -1;
			float sign = 0f;
			for (int i = 0; i < 3; i++)
			{
				float o = origin[i];
				float d = direction[i];
				if (Mathf.Abs(d) < 1e-12f)
				{
					if (o < -half[i] || o > half[i])
						return false;
					continue;
				}
				float t1 = (-half[i] - o) / d;
				float t2 = (half[i] - o) / d;
				float s = -1f;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
					s = 1f;
				}
				if (t1 > tMin)
				{
					tMin = t1;
					axis = i;
					sign = s;
				}
				if (t2 < tMax)
					tMax = t2;
				if (tMin > tMax)
					return false;
			}
			if (axis < 0 || tMin < 0f || tMax < 0f)
				return false;
			distance = tMin;
			normal[axis] = sign;
			return true;
		}

		public static bool RaySphere(Vector3 origin, Vector3 direction, Vector3 center, float radius, out float distance)
		{
			distance = 0f;
			Vector3 m = origin - center;
			float b = Vector3.Dot(m, direction);
			float c = m.sqrMagnitude - radius * radius;
			if (c > 0f && b > 0f)
				return false;
			float disc = b * b - c;
			if (disc < 0f)
				return false;
			float t = -b - Mathf.Sqrt(disc);
			if (t < 0f)
				return false;
			distance = t;
			return true;
		}

		// Entry distance of a ray into a capsule (a sphere when a == b); fails when the origin is inside.
		public static bool RayCapsule(Vector3 origin, Vector3 direction, Vector3 a, Vector3 b, float radius, out float distance)
		{
			distance = float.PositiveInfinity;
			float t;
			bool hit = false;
			if (RaySphere(origin, direction, a, radius, out t))
			{
				distance = t;
				hit = true;
			}
			if (RaySphere(origin, direction, b, radius, out t) && t < distance)
			{
				distance = t;
				hit = true;
			}
			Vector3 axis = b - a;
			float len = axis.magnitude;
			if (len > 1e-6f)
			{
				Vector3 u = axis / len;
				Vector3 m = origin - a;
				Vector3 dPerp = direction - u * Vector3.Dot(direction, u);
				Vector3 mPerp = m - u * Vector3.Dot(m, u);
				float qa = dPerp.sqrMagnitude;
				float qb = Vector3.Dot(mPerp, dPerp);
				float qc = mPerp.sqrMagnitude - radius * radius;
				if (qa > 1e-12f)
				{
					float disc = qb * qb - qa * qc;
					if (disc >= 0f)
					{
						float tc = (-qb - Mathf.Sqrt(disc)) / qa;
						if (tc >= 0f && tc < distance)
						{
							float along = Vector3.Dot(m + direction * tc, u);
							if (along >= 0f && along <= len)
							{
								distance = tc;
								hit = true;
							}
						}
					}
				}
			}
			if (!hit)
				distance = 0f;
			return hit;
		}

		// Closest points between a segment and a box (exact: the squared distance is piecewise quadratic along the segment).
		public static float SegmentBoxClosest(Vector3 a, Vector3 b, ref PhysicsShape box, out Vector3 onSegment, out Vector3 onBox)
		{
			Vector3 la = box.ToLocal(a);
			Vector3 lb = box.ToLocal(b);
			Vector3 ld = lb - la;
			Vector3 h = box.half;
			float[] candidates = new float[16];
			int count = 0;
			candidates[count++] = 0f;
			candidates[count++] = 1f;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(ld[i]) < 1e-12f)
					continue;
				float t1 = (-h[i] - la[i]) / ld[i];
				float t2 = (h[i] - la[i]) / ld[i];
				if (t1 > 0f && t1 < 1f)
					candidates[count++] = t1;
				if (t2 > 0f && t2 < 1f)
					candidates[count++] = t2;
			}
			Array.Sort(candidates, 0, count);
			int breaks = count;
			for (int p = 0; p + 1 < breaks; p++)
			{
				float lo = candidates[p];
				float hi = candidates[p + 1];
				if (hi - lo < 1e-9f)
					continue;
				Vector3 mid = la + ld * ((lo + hi) * 0.5f);
				float num = 0f;
				float den = 0f;
				for (int i = 0; i < 3; i++)
				{
					float bound;
					if (mid[i] > h[i])
						bound = h[i];
					else if (mid[i] < -h[i])
						bound = -h[i];
					else
						continue;
					num += ld[i] * (la[i] - bound);
					den += ld[i] * ld[i];
				}
				if (den > 1e-12f)
					candidates[count++] = Mathf.Clamp(-num / den, lo, hi);
			}
			float bestT = 0f;
			float best = float.MaxValue;
			for (int c = 0; c < count; c++)
			{
				Vector3 p = la + ld * candidates[c];
				Vector3 q = new Vector3(Mathf.Clamp(p.x, -h.x, h.x), Mathf.Clamp(p.y, -h.y, h.y), Mathf.Clamp(p.z, -h.z, h.z));
				float d2 = (p - q).sqrMagnitude;
				if (d2 < best)
				{
					best = d2;
					bestT = candidates[c];
				}
			}
			Vector3 lp = la + ld * bestT;
			onSegment = a + (b - a) * bestT;
			onBox = box.ToWorld(new Vector3(Mathf.Clamp(lp.x, -h.x, h.x), Mathf.Clamp(lp.y, -h.y, h.y), Mathf.Clamp(lp.z, -h.z, h.z)));
			return Mathf.Sqrt(best);
		}

		// Signed separation of two shapes (negative when they overlap, by the depth) and the unit direction that moves a away from b.
		public static float Separation(ref PhysicsShape a, ref PhysicsShape b, out Vector3 direction)
		{
			if (a.isRound && b.isRound)
			{
				Vector3 c1;
				Vector3 c2;
				ClosestPointsSegmentSegment(a.p0, a.p1, b.p0, b.p1, out c1, out c2);
				Vector3 d = c1 - c2;
				float dist = d.magnitude;
				if (dist > 1e-6f)
					direction = d / dist;
				else
				{
					Vector3 segA = a.p1 - a.p0;
					Vector3 segB = b.p1 - b.p0;
					Vector3 cross = Vector3.Cross(segA, segB);
					if (cross.sqrMagnitude > 1e-10f)
						direction = cross.normalized;
					else if (segB.sqrMagnitude > 1e-12f)
						direction = AnyPerpendicular(segB);
					else if (segA.sqrMagnitude > 1e-12f)
						direction = AnyPerpendicular(segA);
					else
						direction = Vector3.up;
					if (Vector3.Dot(direction, a.center - b.center) < 0f)
						direction = -direction;
				}
				return dist - a.radius - b.radius;
			}
			if (a.isRound)
				return RoundBox(ref a, ref b, out direction);
			if (b.isRound)
			{
				float sep = RoundBox(ref b, ref a, out direction);
				direction = -direction;
				return sep;
			}
			return BoxBox(ref a, ref b, out direction);
		}

		static float RoundBox(ref PhysicsShape round, ref PhysicsShape box, out Vector3 direction)
		{
			Vector3 onSegment;
			Vector3 onBox;
			float dist = SegmentBoxClosest(round.p0, round.p1, ref box, out onSegment, out onBox);
			if (dist > 1e-5f)
			{
				direction = (onSegment - onBox) / dist;
				return dist - round.radius;
			}
			Vector3 seg = round.p1 - round.p0;
			float bestOverlap = float.MaxValue;
			float bestBiased = float.MaxValue;
			direction = Vector3.up;
			for (int i = 0; i < 6; i++)
			{
				Vector3 n;
				if (i < 3)
					n = box.Axis(i);
				else
				{
					n = Vector3.Cross(seg, box.Axis(i - 3));
					if (n.sqrMagnitude < 1e-10f)
						continue;
					n.Normalize();
				}
				float s0 = Vector3.Dot(round.p0, n);
				float s1 = Vector3.Dot(round.p1, n);
				float minA = Mathf.Min(s0, s1) - round.radius;
				float maxA = Mathf.Max(s0, s1) + round.radius;
				float c = Vector3.Dot(box.center, n);
				float e = box.half.x * Mathf.Abs(Vector3.Dot(box.ax0, n)) + box.half.y * Mathf.Abs(Vector3.Dot(box.ax1, n)) + box.half.z * Mathf.Abs(Vector3.Dot(box.ax2, n));
				float up = c + e - minA;
				float down = maxA - (c - e);
				float bias = i < 3 ? 1f : 1.001f;
				if (up * bias < bestBiased)
				{
					bestBiased = up * bias;
					bestOverlap = up;
					direction = n;
				}
				if (down * bias < bestBiased)
				{
					bestBiased = down * bias;
					bestOverlap = down;
					direction = -n;
				}
			}
			return -bestOverlap;
		}

		static float BoxBox(ref PhysicsShape a, ref PhysicsShape b, out Vector3 direction)
		{
			Vector3 between = a.center - b.center;
			float bestOverlap = float.MaxValue;
			float bestBiased = float.MaxValue;
			float bestSeparation = float.NegativeInfinity;
			Vector3 separatingAxis = Vector3.up;
			direction = Vector3.up;
			for (int i = 0; i < 15; i++)
			{
				Vector3 n;
				if (i < 3)
					n = a.Axis(i);
				else if (i < 6)
					n = b.Axis(i - 3);
				else
				{
					n = Vector3.Cross(a.Axis((i - 6) / 3), b.Axis((i - 6) % 3));
					if (n.sqrMagnitude < 1e-8f)
						continue;
					n.Normalize();
				}
				float ra = a.half.x * Mathf.Abs(Vector3.Dot(a.ax0, n)) + a.half.y * Mathf.Abs(Vector3.Dot(a.ax1, n)) + a.half.z * Mathf.Abs(Vector3.Dot(a.ax2, n));
				float rb = b.half.x * Mathf.Abs(Vector3.Dot(b.ax0, n)) + b.half.y * Mathf.Abs(Vector3.Dot(b.ax1, n)) + b.half.z * Mathf.Abs(Vector3.Dot(b.ax2, n));
				float dist = Vector3.Dot(between, n);
				float overlap = ra + rb - Mathf.Abs(dist);
				Vector3 signed = dist >= 0f ? n : -n;
				if (overlap < 0f)
				{
					if (-overlap > bestSeparation)
					{
						bestSeparation = -overlap;
						separatingAxis = signed;
					}
					continue;
				}
				float biased = i < 6 ? overlap : overlap * 1.001f + 1e-5f;
				if (biased < bestBiased)
				{
					bestBiased = biased;
					bestOverlap = overlap;
					direction = signed;
				}
			}
			if (bestSeparation > float.NegativeInfinity)
			{
				direction = separatingAxis;
				return bestSeparation;
			}
			return -bestOverlap;
		}

		public static Vector3 ContactPoint(ref PhysicsShape a, ref PhysicsShape b)
		{
			Vector3 onB = b.ClosestPoint(a.center);
			if ((onB - a.center).sqrMagnitude > 1e-10f)
				return onB;
			Vector3 onA = a.ClosestPoint(b.center);
			if ((onA - b.center).sqrMagnitude > 1e-10f)
				return onA;
			return (a.center + b.center) * 0.5f;
		}
	}
}
