/*
 * Offers timed development drawing calls on a singleton component built on
 * DestroyableMonoBehaviourSingleton, each taking a duration alongside shape, colour and style.
 * Every method is Conditional on DEV_DRAW_TIMED_ENABLED, so without that symbol the whole call,
 * including the instance expression and the arguments, is dropped. The extents, box and arrow
 * methods reduce their inputs to corner points or an end point.
 */
using System.Diagnostics;
using UnityEngine;


public class DevDrawTimed : DestroyableMonoBehaviourSingleton<DevDrawTimed>
{
    [Conditional("DEV_DRAW_TIMED_ENABLED")]
    public void Extents(Vector3 boundsCenter, Vector3 boundsExtents, Color color, float duration)
    {
        // Extents are half sizes: centre (0, 0, 0) with extents (1, 2, 1) gives min (-1, -2, -1)
        // and max (1, 2, 1).
        Vector3 min = boundsCenter - boundsExtents;
        Vector3 max = boundsCenter + boundsExtents;
    }

    [Conditional("DEV_DRAW_TIMED_ENABLED")]
    public void Box(Vector3 minCorner, Vector3 maxCorner, Color color, float duration)
    {
        // p1-p4 are the min-Y corners and p5-p8 the max-Y corners, in matching X/Z order, so p1
        // lies under p5.
        Vector3 p1 = minCorner;
        Vector3 p2 = new Vector3(minCorner.x, minCorner.y, maxCorner.z);
        Vector3 p3 = new Vector3(maxCorner.x, minCorner.y, minCorner.z);
        Vector3 p4 = new Vector3(maxCorner.x, minCorner.y, maxCorner.z);

        Vector3 p5 = new Vector3(minCorner.x, maxCorner.y, minCorner.z);
        Vector3 p6 = new Vector3(minCorner.x, maxCorner.y, maxCorner.z);
        Vector3 p7 = new Vector3(maxCorner.x, maxCorner.y, minCorner.z);
        Vector3 p8 = maxCorner;
    }

    [Conditional("DEV_DRAW_TIMED_ENABLED")]
    public void Sphere(Vector3 position, float radius, Color color, float duration)
    {
    }

    [Conditional("DEV_DRAW_TIMED_ENABLED")]
    public void Line(Vector3 from, Vector3 to, Color color, float duration)
    {
    }

    [Conditional("DEV_DRAW_TIMED_ENABLED")]
    public void CapsuleIgnoringRotation(CapsuleCollider capsule, Color color, float duration)
    {
    }

    [Conditional("DEV_DRAW_TIMED_ENABLED")]
    public void ArrowToEndPoint(Vector3 from, Vector3 to, Color color, float duration, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f)
    {
    }

    [Conditional("DEV_DRAW_TIMED_ENABLED")]
    public void Arrow(Vector3 from, Vector3 arrowVector, Color color, float duration, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f)
    {
        Vector3 to = from + arrowVector;
    }

    [Conditional("DEV_DRAW_TIMED_ENABLED")]
    public void Arrow(Ray ray, float maxDistance, Color color, float duration, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f)
    {
        // The direction is normalised here, so the end point sits maxDistance from the origin
        // whatever the length of ray.direction.
        Vector3 to = ray.origin + ray.direction.normalized * maxDistance;
    }
}
