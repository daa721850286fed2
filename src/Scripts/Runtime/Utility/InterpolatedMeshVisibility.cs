using UnityEngine;

/// <summary>
/// InterpolatedMeshVisibility provides a function to tell the parent InterpolatedMesh
///  that it should interpolate its position because it is going to be rendered soon.
/// 
/// This ensures that child components are interpolated if they're not in an InterpolatedMesh
///  hierarchy.
/// </summary>
public class InterpolatedMeshVisibility : MonoBehaviour
{
    public InterpolatedMesh InterpolatedMesh;

    private void OnWillRenderObject()
    {
        // InterpolatedMesh must be assigned; this runs per camera while this object's renderer is
        // visible.
        InterpolatedMesh.WillRenderObject();
    }
}
