using UnityEngine;

public class CameraEffectApplyMaterial : MonoBehaviour
{
    public Material Material;

    public virtual void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, Material);
    }
}
