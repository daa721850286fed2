/*
 * Applies a scene's shadow quality, resolution and distance to ApplicationSettings when the
 * component is enabled, and restores the original shadows when it is disabled. Both steps are
 * skipped while PauseController reports a pause. The PS4, Switch and Xbox One variants switch
 * their own GameObject off in Awake, while the standalone variant does not.
 */
using UnityEngine;

public class PS4SceneSettings : SceneSettings
{
    protected void Awake()
    {
        this.gameObject.SetActive(false);
    }
}

public abstract class SceneSettings : MonoBehaviour
{
    public ShadowQuality SceneShadowQuality = ShadowQuality.All;

    public ShadowResolution SceneShadowResolution = ShadowResolution.Medium;

    public float SceneShadowDistance = 120.0f;

    private void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        // MonoBehaviourSingleton creates an ApplicationSettings object if none is found in the
        // scene.
        ApplicationSettings applicationSettings = MonoBehaviourSingleton<ApplicationSettings>.instance;
        applicationSettings.SetShadows(SceneShadowQuality);
        applicationSettings.SetShadowResolution(SceneShadowResolution);
        applicationSettings.SetShadowDistance(SceneShadowDistance);
    }

    protected void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        ApplicationSettings applicationSettings = MonoBehaviourSingleton<ApplicationSettings>.instance;
        applicationSettings.RestoreOriginalShadows();
    }
}

public class StandaloneSceneSettings : SceneSettings
{
}

public class SwitchSceneSettings : SceneSettings
{
    protected void Awake()
    {
        this.gameObject.SetActive(false);
    }
}

public class XboxOneSceneSettings : SceneSettings
{
    protected void Awake()
    {
        this.gameObject.SetActive(false);
    }
}
