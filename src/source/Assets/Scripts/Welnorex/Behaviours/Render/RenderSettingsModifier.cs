/*
 * Applies a RenderSettingsData asset once a given scene becomes active. Awake caches the callback,
 * and OnEnable subscribes it to the scene loader's set-active event unless the game is paused.
 * When the event names the matching scene, the callback unsubscribes and copies the used settings.
 */
using UnityEngine;

public class RenderSettingsModifier : MonoBehaviour
{
	public EScenes Scene;
	public RenderSettingsData Settings;

	private EventDispatcher<SceneLoaderFinishedSetActiveSceneEvent>.EventCallback mSetActiveSceneCallback;

	void Awake()
	{
		// Caching the delegate once gives Subscribe and Unsubscribe the same instance, so the
		// later removal matches the earlier registration.
		mSetActiveSceneCallback = OnSceneLoaderFinishedSetActiveSceneEvent;
	}

	void OnEnable()
	{
		// While the game is paused, enabling does not subscribe, so nothing is applied for that
		// enable.
		if (Singleton<PauseController>.instance.IsPaused)
		{
			return;
		}

		EventDispatcher<SceneLoaderFinishedSetActiveSceneEvent>.Subscribe(mSetActiveSceneCallback);
	}

	void OnSceneLoaderFinishedSetActiveSceneEvent(SceneLoaderFinishedSetActiveSceneEvent eventParams)
	{
		// Events for other scenes are ignored, and the subscription stays in place.
		if (eventParams.Scene != this.Scene)
		{
			return;
		}

		// Unsubscribing first makes the apply happen once per subscription. A later set-active
		// event for the same scene does nothing unless the component is enabled again.
		EventDispatcher<SceneLoaderFinishedSetActiveSceneEvent>.Unsubscribe(mSetActiveSceneCallback);
		SetSettings(this.Settings);
	}

	void SetSettings(RenderSettingsData settings)
	{
		// Each setting is written only when IsUsed is set. Unset ones keep whatever RenderSettings
		// already held, for example values from the scene or from an earlier modifier.
		if (settings.HaloStrength.IsUsed) RenderSettings.haloStrength = settings.HaloStrength.Value;
		if (settings.DefaultReflectionResolution.IsUsed) RenderSettings.defaultReflectionResolution = settings.DefaultReflectionResolution.Value;
		if (settings.DefaultReflectionMode.IsUsed) RenderSettings.defaultReflectionMode = settings.DefaultReflectionMode.Value;
		if (settings.ReflectionBounces.IsUsed) RenderSettings.reflectionBounces = settings.ReflectionBounces.Value;
		if (settings.ReflectionIntensity.IsUsed) RenderSettings.reflectionIntensity = settings.ReflectionIntensity.Value;
		if (settings.Sun.IsUsed) RenderSettings.sun = settings.Sun.Value;
		if (settings.Skybox.IsUsed) RenderSettings.skybox = settings.Skybox.Value;
		if (settings.SubtractiveShadowColor.IsUsed) RenderSettings.subtractiveShadowColor = settings.SubtractiveShadowColor.Value;
		if (settings.AmbientLight.IsUsed) RenderSettings.ambientLight = settings.AmbientLight.Value;
		if (settings.AmbientIntensity.IsUsed) RenderSettings.ambientIntensity = settings.AmbientIntensity.Value;
		if (settings.AmbientGroundColor.IsUsed) RenderSettings.ambientGroundColor = settings.AmbientGroundColor.Value;
		if (settings.AmbientEquatorColor.IsUsed) RenderSettings.ambientEquatorColor = settings.AmbientEquatorColor.Value;
		if (settings.AmbientSkyColor.IsUsed) RenderSettings.ambientSkyColor = settings.AmbientSkyColor.Value;
		if (settings.AmbientMode.IsUsed) RenderSettings.ambientMode = settings.AmbientMode.Value;
		if (settings.FogDensity.IsUsed) RenderSettings.fogDensity = settings.FogDensity.Value;
		if (settings.FogColor.IsUsed) RenderSettings.fogColor = settings.FogColor.Value;
		if (settings.FogMode.IsUsed) RenderSettings.fogMode = settings.FogMode.Value;
		if (settings.FogEndDistance.IsUsed) RenderSettings.fogEndDistance = settings.FogEndDistance.Value;
		if (settings.FogStartDistance.IsUsed) RenderSettings.fogStartDistance = settings.FogStartDistance.Value;
		if (settings.Fog.IsUsed) RenderSettings.fog = settings.Fog.Value;
		if (settings.CustomReflection.IsUsed) RenderSettings.customReflection = settings.CustomReflection.Value;
		if (settings.FlareStrength.IsUsed) RenderSettings.flareStrength = settings.FlareStrength.Value;
		if (settings.FlareFadeSpeed.IsUsed) RenderSettings.flareFadeSpeed = settings.FlareFadeSpeed.Value;
	}
}
