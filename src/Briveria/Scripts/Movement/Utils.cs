using UnityEngine;

public static class Utils
{
    public static Vector2 GetScreenSizeInWorldCoords(Camera camera, float distance)
    {
        float height = camera.orthographic ? camera.orthographicSize * 2.0f : 2.0f * distance * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
        return new Vector2(height * camera.aspect, height);
    }
}
