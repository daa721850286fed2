using UnityEngine;

public class ObjectSurfaceChangedEvent : EventParams
{
    public ObjectSurfaceMovementSettings SurfaceMovementSettings;
    public ObjectSurfaceEffectsSettings SurfaceEffectsSettings;
}
