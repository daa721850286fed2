using UnityEngine;

/// <summary>
/// This allows you to specify multple variations of a surface and an override
/// for each of them. This can't be selected by IsObjectSurface, but can be checked for when
/// the surface is set
/// </summary>
[CreateAssetMenu(fileName = "MovementSettingsOverride", menuName = "ObjectSurfaces/MovementSettingsOverride")]
public class ObjectSurfaceMovementSettingsOverride : ScriptableObject
{
    /// <summary>
    /// Pairs a surface settings asset with alternative movement settings for that surface.
    /// </summary>
    public ObjectSurfaceSettings ObjectSurfaceSettings;
    public ObjectSurfaceMovementSettings Override;
}
