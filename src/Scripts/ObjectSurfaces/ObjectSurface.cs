/*
 * Marks an object with the surface settings asset that describes it.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class ObjectSurface : MonoBehaviour
{
    public ObjectSurfaceSettings Settings;
}
