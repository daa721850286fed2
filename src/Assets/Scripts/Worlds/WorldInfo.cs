/*
 * Per-scene singleton describing the current world and its rules. The world is resolved through
 * worldID into a WorldSetup and index. When enabled outside a pause, it copies LevelState from
 * SceneStartParameters if that singleton exists. It then runs a startup coroutine that waits for
 * scene loading to end and shows the world-name splash. If updatePresence is set, the coroutine
 * then waits for SystemManager to exist. IsTonicActivationSupported and AllowLayleeRecollection
 * combine the 2D flag with the world's challenge type.
 */
using UnityEngine;
using System.Collections;

public class WorldInfo : ReplaceableDestroyableMonoBehaviourSingleton<WorldInfo>
{
    public WorldID worldID = new WorldID();
    public bool showWorldSplash = true;
    public bool updatePresence = true;
    public bool IsScene2D = true;
    public bool ResetPlayer = true;
    public bool UseBeeGuards = false;
    [System.NonSerialized]
    public LevelState levelState; //cached from scene parameters by OnEnable
    public OnPlayerDeathType OnPlayerDeath = OnPlayerDeathType.ResetPlayer;

    public enum OnPlayerDeathType
    {
        ResetPlayer = 0,
        GameOver,
        ReturnToHub
    }

    public WorldSetup worldSetup { get { return worldID.worldSetup; } }
    /// <summary>
    /// Returns null when no setup is assigned, instead of indexing a missing array.
    /// </summary>
    public WorldData worldData { get { return (worldSetup == null) ? null : worldSetup.worlds[worldIndex]; } }

    public int worldIndex { get { return worldID.worldIndex; } }

    /// <summary>
    /// Because of the &amp;&amp; short-circuit, worldData is only read for 2D scenes, and there it
    /// must not be null.
    /// </summary>
    public bool IsTonicActivationSupported { get { return IsScene2D && worldData.challengeType == WorldData.ChallengeType.None; } }

    /// <summary>
    /// Recollection is blocked only in KillBaddies worlds, and only checked in 2D scenes.
    /// </summary>
    public bool AllowLayleeRecollection { get { return IsScene2D && worldData.challengeType != WorldData.ChallengeType.KillBaddies; } }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Enabling while paused neither refreshes levelState nor starts the startup coroutine.
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // Without SceneStartParameters, levelState keeps whatever value it already had.
        if (MonoBehaviourSingleton<SceneStartParameters>.exists)
        {
            levelState = MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState;
        }

        StartCoroutine(StartupWorld());
    }

    public void ShowWorldName()
    {
        // Needs a setup, the splash flag and an existing HUD. The world's nameIndex selects the
        // text from the setup's text data.
        if (worldSetup && showWorldSplash && DestroyableMonoBehaviourSingleton<HudController>.exists)
        {
            LocalisationGameUtility utility = new LocalisationGameUtility(worldSetup.text, false);
            DestroyableMonoBehaviourSingleton<HudController>.instance.ShowLevelSplash(utility.GetText(worldData.nameIndex, PlayerType.MainPlayer));
        }
    }

    IEnumerator StartupWorld()
    {
        if (worldID != null && worldSetup != null)
        {
            // Waits frame by frame until SceneLoader reports loading done, so the splash appears
            // after the scene has loaded.
            while (MonoBehaviourSingleton<SceneLoader>.instance.IsLoadingScene)
            {
                yield return null;
            }

            ShowWorldName();

            if (updatePresence)
            {
                // Yields every frame until SystemManager.instance evaluates true.
                while (!SystemManager.instance)
                {
                    yield return null;
                }
            }
        }
    }
}
