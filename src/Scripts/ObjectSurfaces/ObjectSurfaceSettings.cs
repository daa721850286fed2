/*
 * Asset pairing a surface's movement settings with its effects settings; ObjectSurface components
 * reference it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ObjectSurfaceSettings", menuName = "ObjectSurfaces/ObjectSurfaceSettings")]
public class ObjectSurfaceSettings : ScriptableObject
{
    public ObjectSurfaceMovementSettings Movement;
    public ObjectSurfaceEffectsSettings Effects;
}
