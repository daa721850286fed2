/*
 * Holds serialized minimum, origin, width, height and range settings and has no methods.
 */
using UnityEngine;

public class RumbleGraph : MonoBehaviour
{
    public float Min = 0.0f;
    public Vector2 BottomLeft = new Vector2(200.0f, 60.0f);
    public int Width  = 400;
    public int Height  = 50;
    public float Range  = 1.2f;
}
