/*
 * Starts the game once an InitialInteractionCompleteEvent arrives. It clears level data kept
 * between scenes and starts a new game in the profile's save slot. After an unscaled delay, and
 * after any pause ends, it loads the tutorial if the slot had no cached save, otherwise the hub.
 */
using System.Collections;
using UnityEngine;

public class MainGameSceneLoader : MonoBehaviour
{
    public EScenes MainHubScene;
    public EScenes TutorialScene;

    public float DelayBeforeLoading;

    private WaitForUnscaledSeconds mWaitForUnscaledSeconds;

    void Awake()
    {
        EventDispatcher<InitialInteractionCompleteEvent>.Subscribe(OnInitialInteractionCompleteEvent);

        // DelayBeforeLoading is read once here; later changes to it are not picked up.
        mWaitForUnscaledSeconds = new WaitForUnscaledSeconds(DelayBeforeLoading);
    }

    void OnDestroy()
    {
        EventDispatcher<InitialInteractionCompleteEvent>.Unsubscribe(OnInitialInteractionCompleteEvent);
    }

    void OnInitialInteractionCompleteEvent(InitialInteractionCompleteEvent ev)
    {
        // Unsubscribing at once keeps a repeated event from starting a second load.
        EventDispatcher<InitialInteractionCompleteEvent>.Unsubscribe(OnInitialInteractionCompleteEvent);

        StartCoroutine(StartLoad());
    }

    IEnumerator StartLoad()
    {
        ResetStaticData();

        SavegameManager savegameManager = SavegameManager.instance;
        int saveSlot = SystemManager.instance.profile.saveSlot;
        // Checked before NewGame runs, so the choice of scene reflects the slot's state
        // beforehand.
        bool doesSaveExist = savegameManager.CheckCachedSlot(saveSlot);
        savegameManager.NewGame(saveSlot);

        EScenes sceneToLoad = !doesSaveExist ? TutorialScene : MainHubScene;

        // Reset lets the same wait object be reused each time the load runs.
        mWaitForUnscaledSeconds.Reset();
        yield return mWaitForUnscaledSeconds;

        while(PauseController.instance.IsPaused)
        {
            yield return null;
        }
        
        SceneTransitionController.instance.LoadScene(sceneToLoad);
    }

    private void ResetStaticData()
    {
        if (SceneStartParameters.exists)
        {
            SceneStartParameters sceneStartParameters = SceneStartParameters.instance;
            sceneStartParameters.WorldData = null;
            sceneStartParameters.LevelState = LevelState.State1;
        }

        if (LevelInstanceInfo.exists)
        {
            LevelInstanceInfo.instance.Clear();
        }
    }
}
