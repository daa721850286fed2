/*
 * Event that carries the movement and effects settings of a surface.
 */
using UnityEngine;
using SplineMesh;

public class ObjectSurfaceChangedEvent : EventParams
{
    public ObjectSurfaceMovementSettings SurfaceMovementSettings;
    public ObjectSurfaceEffectsSettings SurfaceEffectsSettings;
}
