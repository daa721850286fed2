using UnityEngine;

/// <summary>
/// Debug drawing for the scene view.
/// </summary>
public static class DebugUtils
{
    public static void DrawLine(Vector3 start, Vector3 end, Color color)
    {
        UnityEngine.Debug.DrawLine(start, end, color);
    }
}
