/*
 * Singleton that applies frame-rate, quality, resolution, shadow and camera render-target settings
 * through Unity's QualitySettings, Application and Screen APIs, keeping a copy of some values in
 * its own fields. Start snapshots the scene's shadow settings and pixel light count so the Restore
 * methods can put them back later. Changing resolution also dispatches a
 * ScreenResolutionChangedEvent with the new size, and SetRenderTargetResolution rebuilds the main
 * camera's render texture component and the output camera that composites it.
 */
using UnityEngine;
using ParadoxNotion.Design;

public class ApplicationSettings : MonoBehaviourSingleton<ApplicationSettings>
{
	public int VSyncCount = 1;
	public int QualityLevel = 2;
	[Header("VSync must be disabled in order for Target FPS to take effect.")]
	public int TargetFPS = -1; // Default is -1
	public DevBool RunInBackground = false;

	private int mVSyncCount = 1;
	private int mQualityLevel = 2;
	private int mTargetFPS = -1;
	private bool mRunInBackground = false;

	/// <summary>
	/// One event object is reused for every dispatch; its width and height are overwritten on each
	/// SetResolution call.
	/// </summary>
	private ScreenResolutionChangedEvent mScreenResolutionChangedEvent = new ScreenResolutionChangedEvent();

	// Original Settings
	ShadowQuality mOriginalShadowQuality;
	ShadowResolution mOriginalSceneShadowResolution;
	float mOriginalSceneShadowDistance;
	int mOriginalSceneShadowCascades;
	float mOriginalSceneShadowCascade2Split;
	int mOriginalPixelLightCount;

	/// <summary>
	/// The Restore methods rely on this snapshot, so calling them before Start applies default
	/// field values such as a shadow distance of 0.
	/// </summary>
	void Start()
	{
		// save off the original shadow settings
		mOriginalShadowQuality = QualitySettings.shadows;
		mOriginalSceneShadowResolution = QualitySettings.shadowResolution;
		mOriginalSceneShadowDistance = QualitySettings.shadowDistance;
		mOriginalSceneShadowCascades = QualitySettings.shadowCascades;
		mOriginalSceneShadowCascade2Split = QualitySettings.shadowCascade2Split;

		// save off the original pixel light count
		mOriginalPixelLightCount = QualitySettings.pixelLightCount;
	}

	public void SetVSyncCount(int vSyncCount)
	{
		// store data locally
		mVSyncCount = vSyncCount;
		// Only the vsync setter also mirrors its value into the public inspector field.
		VSyncCount = mVSyncCount;

		// set values
		QualitySettings.vSyncCount = vSyncCount;
	}

	public void SetTargetFPS(int targetFPS)
	{
		// store data locally
		mTargetFPS = targetFPS;

		// set values
		Application.targetFrameRate = targetFPS;
	}

	public void SetQualityLevel(int qualityLevel)
	{
		// store data locally
		mQualityLevel = qualityLevel;

		// set values
		QualitySettings.SetQualityLevel(qualityLevel);
	}

	public void SetResolution(int width, int height, bool fullscreen)
	{
		// set values
		Screen.SetResolution(width, height, fullscreen);

		// The event carries the requested size, dispatched straight after the request rather than
		// after reading the screen back.
		mScreenResolutionChangedEvent.mNewWidth = width;
		mScreenResolutionChangedEvent.mNewHeight = height;
		EventDispatcher<ScreenResolutionChangedEvent>.Dispatch(mScreenResolutionChangedEvent);
	}

	public void SetRunInBackground(bool runInBackground)
	{
		// set values
		Application.runInBackground = runInBackground;

		// cache values for serialization
		mRunInBackground = runInBackground;
	}

	public void SetShadows(ShadowQuality shadows)
	{
		QualitySettings.shadows = shadows;
	}

	public void SetShadowResolution(ShadowResolution shadowResolution)
	{
		QualitySettings.shadowResolution = shadowResolution;
	}

	public void SetShadowProjection(ShadowProjection shadowProjection)
	{
		QualitySettings.shadowProjection = shadowProjection;
	}

	public void SetShadowDistance(float shadowDistance)
	{
		QualitySettings.shadowDistance = shadowDistance;
	}

	public void SetShadowCascades(int shadowCascades)
	{
		QualitySettings.shadowCascades = shadowCascades;
	}

	public void SetShadowCascade2Split(float shadowCascade2Split)
	{
		QualitySettings.shadowCascade2Split = shadowCascade2Split;
	}

	public void SetMaximumLodLevel(int maximumLODLevel)
	{
		QualitySettings.maximumLODLevel = maximumLODLevel;
	}

	public void SetSoftParticles(bool softParticles)
	{
		QualitySettings.softParticles = softParticles;
	}

	public void SetRenderTargetResolution(int width, int height)
	{
		// Get Active Main Camera
		GameObject[] mainCameras = GameObject.FindGameObjectsWithTag("MainCamera");
		GameObject activeMainCamera = null;
		// Takes the first MainCamera-tagged object whose Camera is active and enabled; with none,
		// the method returns without changing anything.
		for (int i = 0; i < mainCameras.Length && activeMainCamera == null; ++i)
		{
			Camera mainCamera = mainCameras[i].GetComponent<Camera>();
			if (mainCamera != null && mainCamera.isActiveAndEnabled)
			{
				activeMainCamera = mainCameras[i];
			}
		}
		if (activeMainCamera == null)
			return;

		// Destroy Existing Render Texture Components
		MainCameraRenderTexture mainCameraRenderTexture = activeMainCamera.GetComponent<MainCameraRenderTexture>();
		// DestroyImmediate removes the old component now, unlike Destroy which waits until the end
		// of the frame, so it is gone before the replacement is added.
		Object.DestroyImmediate(mainCameraRenderTexture);
		mainCameraRenderTexture = activeMainCamera.AddComponent<MainCameraRenderTexture>();
		// High and low resolution settings receive the same size.
		mainCameraRenderTexture.HighResolutionSettings.width = width;
		mainCameraRenderTexture.HighResolutionSettings.height = height;
		mainCameraRenderTexture.LowResolutionSettings.width = width;
		mainCameraRenderTexture.LowResolutionSettings.height = height;

		// Destroy Upscale Output Camera
		GameObject upscaleOutputCamera = GameObject.Find("[Output Camera]");
		Object.DestroyImmediate(upscaleOutputCamera);

		// Create New Upscale Output Camera
		upscaleOutputCamera = new GameObject("[Output Camera]");
		upscaleOutputCamera.tag = "DoNotPause";
		Camera newOutputCamera = upscaleOutputCamera.AddComponent<Camera>();
		// Clearing nothing and culling every layer means this camera renders no scene objects of
		// its own.
		newOutputCamera.clearFlags = CameraClearFlags.Nothing;
		newOutputCamera.cullingMask = 0;
		newOutputCamera.orthographic = true;
		newOutputCamera.orthographicSize = 5f;
		newOutputCamera.nearClipPlane = 1f;
		newOutputCamera.farClipPlane = 10f;
		newOutputCamera.renderingPath = RenderingPath.Forward;
		newOutputCamera.useOcclusionCulling = false;
		newOutputCamera.allowHDR = false;
		CompositeCameraRenderTexture compositeCameraRenderTexture = upscaleOutputCamera.AddComponent<CompositeCameraRenderTexture>();
		compositeCameraRenderTexture.FadeColor = new Color(1f, 1f, 1f, 0f);
		compositeCameraRenderTexture.shader = Shader.Find("Composite/UpscaleRenderTexture");
	}

	public void RestoreOriginalShadows()
	{
		// Restores the five shadow values captured in Start; shadow projection is not captured, so
		// it stays as last set.
		SetShadows(mOriginalShadowQuality);
		SetShadowResolution(mOriginalSceneShadowResolution);
		SetShadowDistance(mOriginalSceneShadowDistance);
		SetShadowCascades(mOriginalSceneShadowCascades);
		SetShadowCascade2Split(mOriginalSceneShadowCascade2Split);
	}

	public void SetPixelLightCount(int pixelLightCount)
	{
		QualitySettings.pixelLightCount = pixelLightCount;
	}

	public void RestoreOriginalPixelLightCount()
	{
		QualitySettings.pixelLightCount = mOriginalPixelLightCount;
	}
}

public class ScreenResolutionChangedEvent : EventParams
{
	/// <summary>
	/// Carries the size passed to SetResolution.
	/// </summary>
	public int mNewWidth;
	public int mNewHeight;
}

/// <summary>
/// Exposes ScreenResolutionChangedEvent as an event-dispatcher check under this name and category.
/// </summary>
[Name("Check Screen Resolution Changed")]
[Category("Scriptos/Event Dispatcher")]
public class CheckScreenResolutionChangedEvent : CheckEventDispatcherEvent<ScreenResolutionChangedEvent>
{
}
