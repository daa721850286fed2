/*
 * Gathers static debug-drawing helpers for shapes, arrows and colliders, each marked Conditional
 * on DEVDRAW_ENABLED, so calls and their argument expressions disappear from builds without that
 * symbol. Most arrow overloads turn their input (a vector, a ray or two endpoints) into a start
 * point and an offset, drop offsets shorter than 0.1 and pass the rest to drawArrow. drawArrow
 * builds a spinning four-ray head and draws through Gizmos when asked to. The circle helpers step
 * around a plane in 30-degree increments, the box and bounds helpers derive eight corners, and
 * Collider dispatches on collider type to the matching helper.
 */
using System;
using System.Diagnostics;
using UnityEngine;


public static class DevDraw
{
    private const float CircleNumSegments = 12;
    private static DevDrawTransformed DrawTransformed = new DevDrawTransformed();

    #region Private Functions

    /// <summary>
    /// Compared with sqrMagnitude, so the real cut-off is a length of 0.1: (0.05, 0, 0) has 0.0025
    /// and is skipped, while (0.2, 0, 0) has 0.04 and is drawn.
    /// </summary>
    private const float sqrSmallestArrowSize = 0.01f;

    [Conditional("DEVDRAW_ENABLED")]
    public static void SphereForDebug(Vector3 position, float radius, Color color)
    {
    }

    [Conditional("DEVDRAW_ENABLED")]
    public static void HemisphereCapForDebug(Vector3 position, float radius, Color color)
    {
    }

    [Conditional("DEVDRAW_ENABLED")]
    public static void HemisphereCupForDebug(Vector3 position, float radius, Color color)
    {
    }

    [Conditional("DEVDRAW_ENABLED")]
    public static void CircleYZForDebug(Vector3 position, float radius, Color color, float thetaStart = 0, float thetaMax = 2.0f * Mathf.PI)
    {
        // The step is pi/6 (30 degrees), so a full turn takes 12 steps; Epsilon (3 degrees) lets
        // the last step at thetaMax pass the loop test even when float rounding lands it just
        // above.
        float Delta = (float)Math.PI * (1.0f / 6.0f);
        float Epsilon = Delta * 0.1f;

        // Points lie in the plane x = position.x, with y from the cosine and z from the sine, so
        // theta 0 sits at position + (0, radius, 0).
        Vector3 PreviousPosition = position + new Vector3(0, Mathf.Cos(thetaStart) * radius, Mathf.Sin(thetaStart) * radius);
        float Theta = thetaStart + Delta;
        // With thetaStart 0 and thetaMax pi/2, the loop visits 30, 60 and 90 degrees and stops at
        // 120.
        while (Theta < thetaMax + Epsilon)
        {
            Vector3 NewPosition = position + new Vector3(0, Mathf.Cos(Theta) * radius, Mathf.Sin(Theta) * radius);
            // Carries the current point forward, so within each pass PreviousPosition and
            // NewPosition bound one 30-degree chord.
            PreviousPosition = NewPosition;
            Theta += Delta;
        }
    }

    [Conditional("DEVDRAW_ENABLED")]
    public static void CircleXYForDebug(Vector3 position, float radius, Color color, float thetaStart = 0, float thetaMax = 2.0f * Mathf.PI)
    {
        float Delta = (float)Math.PI * (1.0f / 6.0f);
        float Epsilon = Delta * 0.1f;

        // Same stepping as CircleYZForDebug, but in the plane z = position.z, with x from the
        // cosine and y from the sine.
        Vector3 PreviousPosition = position + new Vector3(Mathf.Cos(thetaStart) * radius, Mathf.Sin(thetaStart) * radius, 0);
        float Theta = thetaStart + Delta;
        while (Theta < thetaMax + Epsilon)
        {
            Vector3 NewPosition = position + new Vector3(Mathf.Cos(Theta) * radius, Mathf.Sin(Theta) * radius, 0);
            PreviousPosition = NewPosition;
            Theta += Delta;
        }
    }

    [Conditional("DEVDRAW_ENABLED")]
    public static void CircleXZForDebug(Vector3 position, float radius, Color color, float thetaStart = 0, float thetaMax = 2.0f * Mathf.PI)
    {
        float Delta = (float)Math.PI * (1.0f / 6.0f);
        float Epsilon = Delta * 0.1f;

        // XZ variant: y stays at position.y, theta 0 lies on +X and theta 90 degrees on +Z.
        Vector3 PreviousPosition = position + new Vector3(Mathf.Cos(thetaStart) * radius, 0, Mathf.Sin(thetaStart) * radius);
        float Theta = thetaStart + Delta;
        while (Theta < thetaMax + Epsilon)
        {
            Vector3 NewPosition = position + new Vector3(Mathf.Cos(Theta) * radius, 0, Mathf.Sin(Theta) * radius);
            PreviousPosition = NewPosition;
            Theta += Delta;
        }
    }

    /// <summary>
    /// Gizmo variants pass true to drawArrow so that it draws through Gizmos; white is used when no
    /// colour is given.
    /// </summary>
    [Conditional("DEVDRAW_ENABLED")]
    public static void ArrowForGizmo(Vector3 pos, Vector3 arrowVector, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f)
    {
        if (arrowVector.sqrMagnitude > sqrSmallestArrowSize)
        {
            drawArrow(true, pos, arrowVector, Color.white, arrowHeadLength, arrowHeadAngle);
        }
    }

    [Conditional("DEVDRAW_ENABLED")]
    public static void ArrowForGizmo(Vector3 pos, Vector3 arrowVector, Color color, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f)
    {
        if (arrowVector.sqrMagnitude > sqrSmallestArrowSize)
        {
            drawArrow(true, pos, arrowVector, color, arrowHeadLength, arrowHeadAngle);
        }
    }

    /// <summary>
    /// Debug variants pass false to drawArrow, so it skips its Gizmos branch.
    /// </summary>
    [Conditional("DEVDRAW_ENABLED")]
    public static void ArrowForDebug(Vector3 pos, Vector3 arrowVector, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f)
    {
        if (arrowVector.sqrMagnitude > sqrSmallestArrowSize)
        {
            drawArrow(false, pos, arrowVector, Color.white, arrowHeadLength, arrowHeadAngle);
        }
    }

    [Conditional("DEVDRAW_ENABLED")]
    public static void ArrowForDebug(Vector3 pos, Vector3 arrowVector, Color color, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f)
    {
        if (arrowVector.sqrMagnitude > sqrSmallestArrowSize)
        {
            drawArrow(false, pos, arrowVector, color, arrowHeadLength, arrowHeadAngle);
        }
    }

    [Conditional("DEVDRAW_ENABLED")]
    public static void ArrowForDebug(Ray ray, float raylength, Color color, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f)
    {
        Vector3 pos = ray.origin;
        // Length is raylength times the length of ray.direction, which Unity's Ray keeps
        // normalised, so the tip ends raylength units along the ray.
        Vector3 arrowVector = ray.direction * raylength;
        if (arrowVector.sqrMagnitude > sqrSmallestArrowSize)
        {
            drawArrow(false, pos, arrowVector, color, arrowHeadLength, arrowHeadAngle);
        }
    }

    [Conditional("DEVDRAW_ENABLED")]
    public static void ArrowForDebug(Vector3 position, float angleYawDeg, float length, Color color)
    {
        // Yaw is measured from +Z towards +X in the horizontal plane: 0 degrees gives (0, 0,
        // length) and 90 degrees gives (length, 0, 0).
        Vector3 arrowVector = new Vector3(Mathf.Sin(angleYawDeg * Mathf.Deg2Rad), 0, Mathf.Cos(angleYawDeg * Mathf.Deg2Rad)) * length;
    }

    [Conditional("DEVDRAW_ENABLED")]
    public static void ArrowForDebugToEndpoint(Vector3 pos, Vector3 endpos, Color color, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f)
    {
        // Offset from start to end, so the tip lands exactly on endpos; endpoints closer together
        // than 0.1 are not drawn.
        Vector3 arrowVector = endpos - pos;
        if (arrowVector.sqrMagnitude > sqrSmallestArrowSize)
        {
            drawArrow(false, pos, arrowVector, color, arrowHeadLength, arrowHeadAngle);
        }
    }

    [Conditional("DEVDRAW_ENABLED")]
    private static void drawArrow(bool gizmos, Vector3 pos, Vector3 direction, Color color, float arrowHeadLength, float arrowHeadAngle)
    {
        // Roll angle sweeps from 0 to 360 degrees every 5 seconds of Time.time: at 7.5 s, Repeat
        // gives 2.5 and Spin is 180.
        float Spin = 360.0f / 5 * Mathf.Repeat(Time.time, 5.0f);
        // LookRotation aims +Z along direction, Spin rolls about that axis, the tilt swings
        // Vector3.back off the shaft by arrowHeadAngle, and the result is scaled to
        // arrowHeadLength; every caller has already rejected near-zero vectors, so LookRotation
        // never gets a zero direction.
        Vector3 right = arrowHeadLength * (Quaternion.LookRotation(direction) * Quaternion.Euler(0, 0, Spin) * Quaternion.Euler(arrowHeadAngle, 0, 0) * Vector3.back);
        Vector3 left = arrowHeadLength * (Quaternion.LookRotation(direction) * Quaternion.Euler(0, 0, Spin) * Quaternion.Euler(-arrowHeadAngle, 0, 0) * Vector3.back);
        // up and down tilt about Y while right and left tilt about X, giving four head rays a
        // quarter turn apart around the shaft.
        Vector3 up = arrowHeadLength * (Quaternion.LookRotation(direction) * Quaternion.Euler(0, 0, Spin) * Quaternion.Euler(0, arrowHeadAngle, 0) * Vector3.back);
        Vector3 down = arrowHeadLength * (Quaternion.LookRotation(direction) * Quaternion.Euler(0, 0, Spin) * Quaternion.Euler(0, -arrowHeadAngle, 0) * Vector3.back);
        // All head rays start at the tip, pos + direction.
        Vector3 endPoint = pos + direction;

        if (gizmos)
        {
            Gizmos.color = color;
            Gizmos.DrawRay(pos, direction);
            Gizmos.DrawRay(endPoint, right);
            Gizmos.DrawRay(endPoint, left);
            Gizmos.DrawRay(endPoint, up);
            Gizmos.DrawRay(endPoint, down);

            // Joins the ends of the four head rays in the order up, right, down, left and back to
            // up, closing a square around the shaft behind the tip.
            Gizmos.DrawLine(endPoint + up, endPoint + right);
            Gizmos.DrawLine(endPoint + right, endPoint + down);
            Gizmos.DrawLine(endPoint + down, endPoint + left);
            Gizmos.DrawLine(endPoint + left, endPoint + up);
        }
    }

    [Conditional("DEVDRAW_ENABLED")]
    private static void drawCapsuleIgnoringRotation(
        Vector3 centrePosition,
        float radius,
        float height,
        Color color)
    {
        // Function to draw a capsule based on a centre position, a radius and a height - FAST

        float halfHeightMinusRadius = height * 0.5f - radius;

        // height covers both caps, so half of it minus radius is the offset from centre to each
        // cap's centre: height 2 and radius 0.5 give 0.5, placing the cap centres at -0.5 and +0.5
        // in Y.
        Vector3 bottomPosition = centrePosition + new Vector3(0f, -halfHeightMinusRadius, 0f);
        Vector3 topPosition = centrePosition + new Vector3(0f, halfHeightMinusRadius, 0f);

        // Four points at radius from the bottom cap centre, on -X, +X, -Z and +Z.
        Vector3 bottomPositionRadiatedZ = bottomPosition + new Vector3(-radius, 0f, 0f);
        Vector3 bottomPositionRadiatedX = bottomPosition + new Vector3(radius, 0f, 0f);
        Vector3 bottomPositionRadiatedXneg = bottomPosition + new Vector3(0f, 0f, -radius);
        Vector3 bottomPositionRadiatedXpos = bottomPosition + new Vector3(0f, 0f, radius);
        // Distance between the two cap centres, height - 2 * radius, which is 1 with the numbers
        // above.
        Vector3 heightPositionRadiated = new Vector3(0, height - radius * 2.0f, 0);
    }

    /// <summary>
    /// Only the Y difference between the endpoints sets the height, and point2 is taken as the
    /// upper cap centre: point1 (0, 0, 0), point2 (0, 1, 0) and radius 0.5 give centre (0, 0.5, 0)
    /// and height 2.
    /// </summary>
    [Conditional("DEVDRAW_ENABLED")]
    public static void CapsuleIgnoringRotation(
        Vector3 point1, Vector3 point2,
        float radius,
        Color color)
    {
        // Function to draw a straight capsule based on two end points of the capsule, and a radius - SLOW

        // Get the capsule centre position
        Vector3 centrePosition = point1 + (point2 - point1) * 0.5f;

        // Get the capsule height
        float height = point2.y - point1.y + 2.0f * radius;

    }

    [Conditional("DEVDRAW_ENABLED")]
    public static void DrawCylinderIgnoringRotation(
        Vector3 basePosition,
        float radius,
        float height,
        Color color)
    {
        // Function to draw a cylinder based on a base position, a radius and a height

        Vector3 heightPositionRadiated = new Vector3(0, height, 0);
        // The top sits height above basePosition along world Y, with no rotation applied.
        Vector3 topPosition = basePosition + heightPositionRadiated;
        Vector3 halfHeightPosition = basePosition + heightPositionRadiated * 0.5f;

        // Four rim points at radius from the base, on -X, +X, -Z and +Z.
        Vector3 basePositionRadiatedX = basePosition + new Vector3(-radius, 0, 0);
        Vector3 basePositionRadiatedXneg = basePosition + new Vector3(radius, 0, 0);
        Vector3 basePositionRadiatedXpos = basePosition + new Vector3(0, 0, -radius);
        Vector3 basePositionRadiatedZneg = basePosition + new Vector3(0, 0, radius);
    }

    /// <summary>
    /// Corners are center plus or minus half the size in the collider's local space, then
    /// TransformPoint applies the transform's position, rotation and scale; boxVertices must
    /// already hold at least 8 entries.
    /// </summary>
    [Conditional("DEVDRAW_ENABLED")]
    private static void GetBoxColliderVertexPositions(BoxCollider b, Transform t, ref Vector3[] boxVertices)
    {
        // Indices 0-3 form the -Y face and 4-7 the +Y face, each going (-X,-Z), (+X,-Z), (+X,+Z),
        // (-X,+Z), so corner i sits directly below corner i + 4 in local space.
        boxVertices[0] = t.TransformPoint(b.center + new Vector3(-b.size.x, -b.size.y, -b.size.z) * 0.5f);
        boxVertices[1] = t.TransformPoint(b.center + new Vector3(b.size.x, -b.size.y, -b.size.z) * 0.5f);
        boxVertices[2] = t.TransformPoint(b.center + new Vector3(b.size.x, -b.size.y, b.size.z) * 0.5f);
        boxVertices[3] = t.TransformPoint(b.center + new Vector3(-b.size.x, -b.size.y, b.size.z) * 0.5f);
        boxVertices[4] = t.TransformPoint(b.center + new Vector3(-b.size.x, b.size.y, -b.size.z) * 0.5f);
        boxVertices[5] = t.TransformPoint(b.center + new Vector3(b.size.x, b.size.y, -b.size.z) * 0.5f);
        boxVertices[6] = t.TransformPoint(b.center + new Vector3(b.size.x, b.size.y, b.size.z) * 0.5f);
        boxVertices[7] = t.TransformPoint(b.center + new Vector3(-b.size.x, b.size.y, b.size.z) * 0.5f);
    }

    [Conditional("DEVDRAW_ENABLED")]
    public static void BoxCollider(BoxCollider boxCollider, Transform transformWithBoxCollider, Color color)
    {
        // Sized for the eight corners of a box.
        Vector3[] boxVertices = new Vector3[8];

    }

    [Conditional("DEVDRAW_ENABLED")]
    public static void Bounds(Bounds bounds, Color color)
    {
        Vector3 c1 = bounds.center;
        Vector3 extents = bounds.extents;

        // v1-v4 are the top (+Y) corners and v5-v8 the bottom ones in the same X/Z order, so v1
        // sits above v5; extents are half sizes, so a 2x2x2 box at the origin has corners at plus
        // or minus 1.
        Vector3 v1 = c1 + new Vector3(extents.x, extents.y, extents.z);
        Vector3 v2 = c1 + new Vector3(-extents.x, extents.y, extents.z);
        Vector3 v3 = c1 + new Vector3(-extents.x, extents.y, -extents.z);
        Vector3 v4 = c1 + new Vector3(extents.x, extents.y, -extents.z);

        Vector3 v5 = c1 + new Vector3(extents.x, -extents.y, extents.z);
        Vector3 v6 = c1 + new Vector3(-extents.x, -extents.y, extents.z);
        Vector3 v7 = c1 + new Vector3(-extents.x, -extents.y, -extents.z);
        Vector3 v8 = c1 + new Vector3(extents.x, -extents.y, -extents.z);
    }

    [Conditional("DEVDRAW_ENABLED")]
    public static void SphereCollider(SphereCollider sphereCollider, Transform transformWithSpherecollider, Color color)
    {
        // Read straight from the collider, so these are local-space values, not yet placed by the
        // transform.
        Vector3 centre = sphereCollider.center;
        float radius = sphereCollider.radius;
    }

    [Conditional("DEVDRAW_ENABLED")]
    public static void CapsuleCollider(CapsuleCollider capsuleCollider, Transform transformWithCapsuleCollider, Color color)
    {
        Vector3 centre = capsuleCollider.center;
        float radius = capsuleCollider.radius;
        float height = capsuleCollider.height; // = pos(top) - pos(bottom)
    }

    [Conditional("DEVDRAW_ENABLED")]
    public static void Collider(Collider collider, Transform transformWithCollider, Color color)
    {
        // Only sphere, capsule and box colliders are handled, and any other collider type does
        // nothing; each cast is guarded by the matching is test.
        if (collider is SphereCollider)
        {
            DevDraw.SphereCollider((SphereCollider)collider, transformWithCollider, color);
        }
        else if (collider is CapsuleCollider)
        {
            DevDraw.CapsuleCollider((CapsuleCollider)collider, transformWithCollider, color);
        }
        else if (collider is BoxCollider)
        {
            DevDraw.BoxCollider((BoxCollider)collider, transformWithCollider, color);
        }
    }
    #endregion Private Functions
}
