using UnityEngine;

public class CapsuleControllerResizeEvent : EventParams
{
    public Vector3 Center;
    public float Radius;
    public float Height;
}
