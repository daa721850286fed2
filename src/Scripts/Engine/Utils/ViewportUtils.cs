/*
 * Converts between camera viewport space and world space. GetWorldViewportBounds builds a box
 * around the viewport centre, widened by a percentage. Get2DPositionFromViewportPos casts a ray
 * through a viewport point onto the z=0 plane.
 */
using UnityEngine;

public static class ViewportUtils
{
    public static Bounds GetWorldViewportBounds(float percentBoundsAddXY, float zSize)
    {
        Camera cam = CameraManager.instance.Camera;
        float camZ = cam.transform.position.z;

        // Despite the name this is the viewport centre; it becomes the bounds centre, and doubling
        // the centre-to-corner vector gives full size, e.g. percentBoundsAddXY 0.2 reaches
        // viewport 1.1, making the box 20% wider.
        Vector3 bottomLeft = cam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, -camZ));

        float ammoIndicatorAdd = 1.0f + (percentBoundsAddXY * 0.5f);

        Vector3 topRight = cam.ViewportToWorldPoint(new Vector3(ammoIndicatorAdd, ammoIndicatorAdd, -camZ + (zSize * 0.5f)));

        Bounds viewportBounds = new Bounds(bottomLeft, (topRight - bottomLeft) * 2.0f);

        return viewportBounds;
    }

    public static bool Get2DPositionFromViewportPos(Vector2 viewportPos, out Vector3 position)
    {
        Ray screen = Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.GameCamera.ViewportPointToRay(viewportPos);

        var plane = new Plane(Vector3.forward, 0f);

        float distance;

        // The plane with normal forward through the origin is z=0; if the ray misses it, position
        // is zero and false is returned.
        if (plane.Raycast(screen, out distance))
        {
            position = screen.origin + (screen.direction * distance);
            return true;
        }

        position = Vector3.zero;
        return false;
    }
}
