/*
 * Image effect that replaces this camera's output with the main camera's target texture,
 * optionally drawn through a shader that blends in FadeColor. It takes the main camera from
 * CameraManager when one exists, otherwise from Camera.main. It falls back to plain copies when
 * there is nothing to composite or no usable material.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class CompositeCameraRenderTexture : MonoBehaviour
{
    [Tooltip("Shader for upscale.  If empty, Graphics.Blit() will be used")]
    public Shader shader = null;

    [Tooltip("Fade Color.  Alpha value is used to alpha blend between Render Texture and Fade Color")]
	public Color FadeColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);

    private Material material;
    private int MainTexPropertyId;
    private int FadeColorPropertyId;

    // Use this for initialization
    void Start()
    {
        SetShader(shader);
        MainTexPropertyId = Shader.PropertyToID("_MainTex");
        FadeColorPropertyId = Shader.PropertyToID("_FadeColor");
    }

    private void SetShader(Shader shader)
    {
        DestroyMaterial();

        if (shader != null)
        {
            material = new Material(shader);
        }
    }

    private void DestroyMaterial()
    {
        if (material)
        {
            GameObject.DestroyImmediate(material);
            material = null;
        }
    }

    private bool Good()
    {
        return (shader != null && material != null);
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        CameraManager cameraManager = CameraManager.Instance;

        Camera mainCamera = cameraManager == null ? Camera.main : cameraManager.Camera;

        if (mainCamera == null)
        {
            Graphics.Blit(source, destination);
            return;
        }

        RenderTexture value = mainCamera.targetTexture;

        // With no main camera or no target texture there is nothing to composite, so the incoming
        // image is passed through unchanged.
        if (value == null)
        {
            Graphics.Blit(source, destination);
            return;
        }

        // Rebuilds the material when it is missing but a shader is set, for example after
        // DestroyMaterial has run.
        if (material == null && shader != null)
        {
            SetShader(shader);
        }

        RenderTexture renderTexture = value;
        RenderTexture renderDestination = destination;

        if (Good() == false)
        {
            // With no shader, the main camera's texture is copied to the destination as is.
            // FadeColor and this camera's own source image are ignored.
            Graphics.Blit(renderTexture, renderDestination);
            return;
        }

        material.SetTexture(MainTexPropertyId, renderTexture);
        material.SetVector(FadeColorPropertyId, FadeColor);
        Graphics.Blit(renderTexture, renderDestination, material);
    }
}
