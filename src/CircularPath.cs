/*
 * Gives points and directions on a circle of Radius in the XY plane around the object's position.
 * Progress 0 to 1 makes one full turn, starting at InitialOffset degrees. For example, progress
 * 0.25 with offset 0 gives angle π/2, which is the centre plus (0, Radius, 0).
 */
using UnityEngine;

public class CircularPath : MovementPath
{
    public float InitialOffset;
    public float Radius = 5.0f;
    public override Vector3 GetPoint(float progress)
    {
        float offsetInRadians = InitialOffset * Mathf.Deg2Rad;
        float angleInRadians = Mathf.PI * 2.0f * progress + offsetInRadians;
        Vector3 center = transform.position;

        float x = Mathf.Cos(angleInRadians) * Radius;
        float y = Mathf.Sin(angleInRadians) * Radius;

        return new Vector3(center.x + x, center.y + y, center.z);
    }

    public override Vector3 GetDirection(float progress)
    {
        Vector3 point = GetPoint(progress);
        // delta is the unit vector from the point toward the centre. Swapping its components as
        // (y, -x) turns it a quarter turn into the tangent for increasing angle. At angle 0 the
        // delta is (-1, 0) and the result is (0, 1, 0).
        Vector3 delta = (transform.position - point) / Radius;
        return new Vector3(delta.y, -delta.x, 0.0f);
    }

    protected override float CalculatePathLength()
    {
        // The full circumference, matching one turn over progress 0 to 1.
        return 2 * Mathf.PI * Radius;
    }

    public override bool IsValid()
    {
        return true;
    }
}
