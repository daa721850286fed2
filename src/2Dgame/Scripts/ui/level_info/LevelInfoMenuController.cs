/*
 * Turns level entrance events into updates of the level info panel and the entrance prompt. Info
 * activation shows the panel for the event's world and state through LevelInfoContainerController,
 * records the world, and starts listening for entrance state changes. Info deactivation undoes all
 * three, and leaving the hub world also hides the panel. Prompt events toggle the prompt object
 * and stretch its progress bar.
 */
using UnityEngine;

public class LevelInfoMenuController : UIViewControllerContainer
{
    public GameObject EntrancePrompt;
    public Transform EntrancePromptProgress;

    public LevelInfoContainerController LevelInfoContainerController;

    private WorldID mWorldID;

    private void Start ()
    {
        EventDispatcher<LevelEntranceInfoActivated>         .Subscribe(OnLevelEntranceInfoActivated);
        EventDispatcher<LevelEntranceInfoDeactivated>       .Subscribe(OnLevelEntranceInfoDeactivated);
        EventDispatcher<LevelEntrancePromptActivated>       .Subscribe(OnLevelEntrancePromptActivated);
        EventDispatcher<LevelEntrancePromptUpdated>         .Subscribe(OnLevelEntrancePromptUpdated);
        EventDispatcher<LevelEntrancePromptDeactivated>     .Subscribe(OnLevelEntrancePromptDeactivated);
        EventDispatcher<SceneTransitionExitedHubWorld>      .Subscribe(OnSceneTransitionExitedHubWorld);
    }

    private void OnDestroy ()
    {
        EventDispatcher<LevelEntranceInfoActivated>         .Unsubscribe(OnLevelEntranceInfoActivated);
        EventDispatcher<LevelEntranceInfoDeactivated>       .Unsubscribe(OnLevelEntranceInfoDeactivated);
        EventDispatcher<LevelEntrancePromptActivated>       .Unsubscribe(OnLevelEntrancePromptActivated);
        EventDispatcher<LevelEntrancePromptUpdated>         .Unsubscribe(OnLevelEntrancePromptUpdated);
        EventDispatcher<LevelEntrancePromptDeactivated>     .Unsubscribe(OnLevelEntrancePromptDeactivated);
        EventDispatcher<SceneTransitionExitedHubWorld>      .Unsubscribe(OnSceneTransitionExitedHubWorld);
    }

    private void ShowLevelInfo (WorldID worldID, LevelState currentLevelState)
    {
        LevelInfoContainerController.ShowLevelInfo(worldID, currentLevelState);
    }    

    private void UpdateLevelState (LevelState currentLevelState)
    {
        LevelInfoContainerController.UpdateLevelState(currentLevelState);
    }

    public void OnLevelEntranceInfoActivated (LevelEntranceInfoActivated ev)
    {
        // State changes are heard only between info activation and deactivation, so entrances can
        // change the panel only while it is shown.
        EventDispatcher<LevelEntranceStateChangedEvent>.Subscribe(OnLevelEntranceStateChangedEvent);

        ShowLevelInfo(ev.WorldID, ev.LevelState);
        mWorldID = ev.WorldID;
    }

    public void OnLevelEntranceInfoDeactivated (LevelEntranceInfoDeactivated ev)
    {
        EventDispatcher<LevelEntranceStateChangedEvent>.Unsubscribe(OnLevelEntranceStateChangedEvent);

        LevelInfoContainerController.HideLevelInfo();
        mWorldID = null;
    }

    public void OnLevelEntrancePromptActivated(LevelEntrancePromptActivated ev)
    {
        if(EntrancePrompt != null)
        {
            EntrancePrompt.SetActive(true);
        }
    }

    public void OnLevelEntrancePromptUpdated(LevelEntrancePromptUpdated ev)
    {
        // The bar's x scale is set directly to ev.Progress, while its y and z scale keep their
        // current values.
        EntrancePromptProgress.localScale = new Vector3(ev.Progress, EntrancePromptProgress.localScale.y, EntrancePromptProgress.localScale.z);
    }

    public void OnLevelEntrancePromptDeactivated(LevelEntrancePromptDeactivated ev)
    {
        if(EntrancePrompt != null)
        {
            EntrancePrompt.SetActive(false);
        }
    }

    public void OnSceneTransitionExitedHubWorld (SceneTransitionExitedHubWorld ev)
    {
        // Leaving the hub world hides the panel directly, without waiting for an info deactivation
        // event.
        LevelInfoContainerController.HideLevelInfo();
    }

    public void OnLevelEntranceStateChangedEvent (LevelEntranceStateChangedEvent ev)
    {
        var levelEntrance = ev.LevelEntrance;

        // Only changes from the entrance whose world is shown pass. A missing or destroyed
        // entrance fails the Unity object check and is ignored.
        if (levelEntrance && levelEntrance.WorldID == mWorldID)
        {
            UpdateLevelState(levelEntrance.State);
        }
    }
}
