/*
 * Redirects this camera into one of two render textures built in Start, one 1600×900 and one
 * 1120×630, chosen by IsHighResolutionMode. The target is reassigned only when none is set or the
 * mode has changed. Enabling re-picks the target and disabling clears it, unless the game is
 * paused.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class MainCameraRenderTexture : MonoBehaviour
{
    private Camera cameraCache;
    private bool lastHighResolutionMode;

	public RenderTextureSettings HighResolutionSettings = new RenderTextureSettings(1600, 900, RenderTextureSettings.Depth.Z24);
	public RenderTextureSettings LowResolutionSettings = new RenderTextureSettings(1120, 630, RenderTextureSettings.Depth.Z24);

    // Use this for initialization
    void Start()
    {
        cameraCache = GetComponent<Camera>();
        cameraCache.targetTexture = null;
        // An event mask of 0 stops this camera from sending mouse events to objects.
        cameraCache.eventMask = 0;

        HighResolutionSettings.Create();
        LowResolutionSettings.Create();

        HighResolutionSettings.renderTexture.name = "HighResolution";
        LowResolutionSettings.renderTexture.name = "LowResolution";
    }

    void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // On first activation OnEnable runs before Start, so cameraCache is still null and Update
        // returns at once. The texture is then set on the first regular Update.
        Update();
    }

    void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        if (cameraCache)
        {
            cameraCache.targetTexture = null;
        }
    }

    public void ReleaseAll()
    {
        HighResolutionSettings.Release();
        LowResolutionSettings.Release();
    }

    void Update()
    {
        if (cameraCache == null)
            return;

        bool value = IsHighResolutionMode();

        if (cameraCache.targetTexture == null || value != lastHighResolutionMode)
        {
            lastHighResolutionMode = value;

            RenderTexture currentRenderTexture = null;
            if (value)
            {
                currentRenderTexture = HighResolutionSettings.renderTexture;
            }
            else
            {
                currentRenderTexture = LowResolutionSettings.renderTexture;
            }

            cameraCache.targetTexture = currentRenderTexture;
        }
    }

    public static bool IsHighResolutionMode()
    {
        // Always true, so Update always picks the high-resolution texture.
        return true;
    }
}
