using UnityEngine;

public static class Targeting {
	public static bool CalculateInterception(out Vector3 interceptionPosition, out float interceptionTime, Vector3 position, float speed, Vector3 targetPosition, Vector3 targetVelocity) {
		interceptionPosition = position; interceptionTime = 0;
		Vector3 d = targetPosition - position;
		float a = targetVelocity.sqrMagnitude - speed * speed;
		float b = d.x * targetVelocity.x + d.y * targetVelocity.y + d.z * targetVelocity.z;
		float time = 0;
		if(a == 0f) { // if speeds are equal
			time = -d.sqrMagnitude / (2 * b);
			if(time < 0f || float.IsInfinity(time)) return false;
		} else {
			float bOverA = b/a;
			float dMagOverA = d.sqrMagnitude/a;
			float firstPart = bOverA * bOverA - dMagOverA;
			if(firstPart < 0f) return false;
			float sqrt = Mathf.Sqrt(firstPart);
			float t1 = (-bOverA + sqrt);
			float t2 = (-bOverA - sqrt);
			// smallest positive root
			float min = Mathf.Min(t1, t2);
			float max = Mathf.Max(t1, t2);
			if(min <= 0) {
				time = max;
			} else {
				time = min;
			}
			if(time < 0) return false;
		}
		interceptionPosition = targetPosition + targetVelocity * time;
		interceptionTime = time;
		return true;
	}
}
