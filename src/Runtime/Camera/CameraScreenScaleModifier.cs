/*
 * Asset holding one per-axis scale that CameraScreenScale multiplies into the camera projection.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Camera/Screen Scale Modifier")]
public class CameraScreenScaleModifier : ScriptableObject
{
    public Vector3 Scale = Vector3.one;
}
