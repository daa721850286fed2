/*
 * Keeps the asset bundle of the last loaded non-hub level registered as required with AsyncLoader,
 * so that level's bundle stays available. LoadLevel registers the bundle for the target level
 * unless it is the hub, then asks SceneTransitionController to load the scene. It also disables
 * this component and subscribes to StartLevelEvent. The handler re-enables the component,
 * unsubscribes, and fixes up the tracked level after a level starts. OnDestroy removes the tracked
 * bundle. Final-boss levels register no bundle.
 */
using System;

using UnityEngine;

public class LevelLoader : DestroyableMonoBehaviourSingleton<LevelLoader>
{
    public EScenes MainHubScene;
    public DevBool Log = false;

    public int ProcessPerFrame = 10;

    private bool mLoadedHubForFirstTime = false;

    private EScenes mLoadedLevel = EScenes.None;
    private LevelState mLoadedLevelState = LevelState.None;

    /// <summary>
    /// The same delegate instance is passed to every Subscribe and Unsubscribe call.
    /// </summary>
    private EventDispatcher<StartLevelEvent>.EventCallback mOnStartLevelEvent;

    protected override void Awake()
    {
        base.Awake();

        mOnStartLevelEvent = OnStartLevelEvent;

        EventDispatcher<StartLevelEvent>.Subscribe(mOnStartLevelEvent);
    }

    protected override void OnDestroy()
    {
        EventDispatcher<StartLevelEvent>.Unsubscribe(mOnStartLevelEvent);

        UnloadBundlesForLoadedLevel();

        base.OnDestroy();
    }

    private void LoadClosestLevel(EScenes closestLevel)
    {
        SceneStartParameters sceneStartParameters = SceneStartParameters.instance;
        LevelState levelState = sceneStartParameters.LevelState;

        // The same level in the same state keeps its bundle registered; a change in either swaps
        // it.
        if (closestLevel != mLoadedLevel || levelState != mLoadedLevelState)
        {
            // The previous bundle is removed before the new one is added.
            UnloadBundlesForLoadedLevel();

            WorldData worldData = sceneStartParameters.WorldData;
            bool isFinalBossLevel = (worldData.challengeType == WorldData.ChallengeType.FinalBoss);
            if (isFinalBossLevel)
            {
                // Nothing is tracked for the final boss, so a later unload removes nothing.
                mLoadedLevel = EScenes.None;
                mLoadedLevelState = LevelState.None;
            }
            else
            {
                // The level state is stored below because the same name must be rebuilt from level
                // and state when the bundle is removed.
                string bundleName = ScenesInfo.instance.GetSceneBundleName(closestLevel, levelState.SceneConfiguration());
                AsyncLoader.instance.AddRequiredAssetBundle(bundleName);

                mLoadedLevel = closestLevel;
                mLoadedLevelState = levelState;
            }
        }
    }

    private void UnloadBundlesForLoadedLevel()
    {
        if (mLoadedLevel != EScenes.None)
        {
            string bundleName = ScenesInfo.instance.GetSceneBundleName(mLoadedLevel, mLoadedLevelState.SceneConfiguration());
            AsyncLoader.instance.RemoveRequiredAssetBundle(bundleName);

            mLoadedLevel = EScenes.None;
            mLoadedLevelState = LevelState.None;
        }
    }

    public void LoadLevel(EScenes level)
    {
        // Loading the hub skips this, so the last level's bundle stays registered across hub
        // visits.
        if (level != MainHubScene)
        {
            LoadClosestLevel(level);
        }

        SceneTransitionController.instance.LoadScene(level);

        // Stays disabled until the started level raises StartLevelEvent.
        enabled = false;
        EventDispatcher<StartLevelEvent>.Subscribe(mOnStartLevelEvent);
    }

    public void ReturnToHub()
    {
        LoadLevel(MainHubScene);
    }

    void OnStartLevelEvent(StartLevelEvent ev)
    {
        WorldInfo worldInfo = WorldInfo.instance;

        // The hub is recognised by comparing the WorldInfo scene name with the hub's scene name.
        if (worldInfo.gameObject.scene.name.Equals(ScenesInfo.instance.GetSceneName(MainHubScene)))
        {
            if (!mLoadedHubForFirstTime)
            {
                // On the first hub arrival the tracked level is dropped without removing any
                // bundle.
                mLoadedLevel = EScenes.None;

                mLoadedHubForFirstTime = true;
            }
        }
        else if (mLoadedLevel == EScenes.None)
        {
            if (worldInfo.worldData && worldInfo.IsScene2D)
            {
                if (worldInfo.worldData.challengeType != WorldData.ChallengeType.FinalBoss)
                {
                    // A level started without LoadLevel gets only its scene recorded;
                    // mLoadedLevelState keeps its current value.
                    mLoadedLevel = worldInfo.worldData.scene;
                }
            }
        }

        enabled = true;
        EventDispatcher<StartLevelEvent>.Unsubscribe(mOnStartLevelEvent);
    }
}
