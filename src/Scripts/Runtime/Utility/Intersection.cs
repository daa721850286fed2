using UnityEngine;

/// <summary>
/// Intersection provides helper functions for finding where two geometric constructs
///  intersect.
/// </summary>
public static class Intersection
{
    #region Ray/Sphere Intersection

    // Note: Returns the closest valid hit point. If the ray originates 
    // outside the sphere, only collisions with the spheres front are valid 
    // (directed inwards) and vice versa
    public static bool RayStaticSphere(Vector3 rayOrigin, Vector3 rayDirection, Vector3 sphereCentre, float sphereRadius, out Vector3 hitPoint)
    {
        // Direction of the ray to the centre of the sphere
        Vector3 rayToCentre = sphereCentre - rayOrigin;

        // Get the closest distance of approach between the ray and the centre of the sphere
        float timeToApproach = Vector3.Dot(rayToCentre, rayDirection);

        // Square distance from the ray origin to the centre of the sphere
        float originToCentreSqrDist = rayToCentre.sqrMagnitude;

        // The square distance of the sphere 'shell'
        float radiusSqr = sphereRadius * sphereRadius;

        // True when the ray started outside the shell
        bool outside = originToCentreSqrDist > radiusSqr;

        // rayDirection must be normalized, since timeToApproach is used as a distance. A ray
        // starting exactly on the shell counts as inside. On a miss hitPoint is rayOrigin.
        if (outside && timeToApproach < 0)
        {
            // The ray started outside the sphere and is heading away from it
            // so no possible collision
            hitPoint = rayOrigin;
            return false;
        }

        // Use pyhtagoras to find the square distance from the ray to the centre of the
        // sphere at the point where the ray was closest 
        float distanceFromApproachOriginSqr = originToCentreSqrDist - timeToApproach * timeToApproach;

        // If this distance is more than the shell's square radius then the 
        // ray will miss the sphere
        if (distanceFromApproachOriginSqr > radiusSqr)
        {
            hitPoint = rayOrigin;
            return false;
        }

        // now we have distanceFromApproachOriginSqr and radiusSqr
        // a^2 + b^2 = c^2
        // distanceFromApproachOriginSqr + someDistanceSqr = radiusSqr
        // someDistance = radiusSqr - distanceFromApproachOriginSqr
        float someDistanceSqr = radiusSqr - distanceFromApproachOriginSqr;

        // Get the actual length of the 'line' to the hit point by sqrt-ing it
        float someDistance = Mathf.Sqrt(someDistanceSqr);

        // Now we have the length of the line to the hit point calculate the 
        // actual position of the hit point
        float distance = 0f;
        // Example: origin at zero, direction +X, centre (5,0,0), radius 3 give approach 5, offset
        // 3, entry at distance 2; from inside the far exit is taken.
        if (outside)
        {
            distance = timeToApproach - someDistance;
        }
        else
        {
            distance = timeToApproach + someDistance;
        }

        hitPoint = rayOrigin + rayDirection * distance;

        return true;
    }
    #endregion

    // Find the position on the line that is the closest to the specified point
    public static Vector3 ClosestPositionOnLine(Vector3 endPointA, Vector3 endPointB, Vector3 nearbyPosition)
    {
        Vector3 direction = endPointB - endPointA;
        float magnitude = direction.magnitude;
        // Endpoints must differ; a zero-length segment divides by zero.
        direction /= magnitude;

        Vector3 start2Point = nearbyPosition - endPointA;

        float dot = Vector3.Dot(start2Point, direction);
        // Clamping keeps the result on the segment, e.g. A=(0,0,0), B=(4,0,0) and point (6,3,0)
        // give (4,0,0).
        dot = Mathf.Clamp(dot, 0, magnitude);

        return endPointA + direction * dot;
    }
}
