/*
 * Lists the final boss stages the player has attempted at the current level state. Each entry is
 * labelled with the bees left after the fewest bees lost. Submitting an entry stores its world as
 * the start world, records the attempt, and dispatches events that load that scene and close the
 * selector.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BossLevelSelectCloseEvent : EventParams
{
}

/// <summary>
/// This class controls the ui related to selecting a challenged failed final boss level to load.
/// </summary>
public class UIBossLevelSelectViewController : UIViewController, IUIListSelectionDelegate
{
    public WorldSetup WorldSetupFinalBoss;
    public UIMenuListItemController[] LevelMenuItems;

    public AK.Wwise.Event AKSelectionChange;
    private bool mPlayAKSelectEvent;
    private SceneLoaderLevelSelectedDuringLoad mSceneLoaderLevelSelectedDuringLoad = new SceneLoaderLevelSelectedDuringLoad();

    protected override void Awake()
    {
        base.Awake();
    }

    public override void Show(bool immediate = false)
    {
        base.Show(immediate);

        SavegameManager savegameManager = SavegameManager.instance;
        WorldData[] worldDataArray = WorldSetupFinalBoss.worlds;

        // World 0 is skipped, and world i fills LevelMenuItems[i - 1]. For example, five worlds
        // fill items 0 to 3, so the item array needs at least worlds.Length - 1 entries.
        int startOffset = 1;
        int levelItemIndex = 0;
        int levelState = LevelStateExtensions.FirstValidStateIndex(SceneStartParameters.instance.LevelState);
        for (int i = startOffset; i < worldDataArray.Length; ++i)
        {
            WorldData worldData = worldDataArray[i];
            levelItemIndex = i - 1;
            UIMenuListItemController listItem = LevelMenuItems[levelItemIndex];

            // Stages with no recorded attempts at this level state have their item hidden.
            if (savegameManager.GetLevelAttempts(worldData.challengeType, i, levelState) > 0)
            {
                listItem.gameObject.SetActive(true);
                int fewestBeesLost = savegameManager.GetFewestBeesLostUntilStage(worldData.challengeType, i, levelState);
                // Clamped at zero, so 20 bees with 25 fewest lost shows "0".
                int beesTotal = Mathf.Max(0, savegameManager.GetAllBeeGuardCount() - fewestBeesLost);
                // Passes the world index i rather than the item index, so OnSelectionSubmit can
                // index the worlds array directly.
                listItem.SetItem(i, null, beesTotal.ToString());
                listItem.selectDelegate = this;
            }
            else
            {
                listItem.gameObject.SetActive(false);
            }
        }
    }

    public void OnSelectionChange(int itemIndex)
    {
        // The flag starts false and is never reset here, so only the first selection change after
        // creation is silent.
        if (mPlayAKSelectEvent)
        {
            AKSelectionChange.Post(gameObject);
        }
        mPlayAKSelectEvent = true;
    }

    public void OnSelectionSubmit(int itemIndex)
    {
        // Submits are ignored while the view is hidden or still transitioning.
        if (!IsShowing || IsTransitioning)
        {
            return;
        }

        WorldData worldData = WorldSetupFinalBoss.worlds[itemIndex];
        SceneStartParameters.instance.WorldData = worldData;
        SavegameManager.instance.UpdateSelectedBossLevelAttempts(itemIndex);

        mSceneLoaderLevelSelectedDuringLoad.Scene = worldData.scene;
        EventDispatcher<SceneLoaderLevelSelectedDuringLoad>.Dispatch(mSceneLoaderLevelSelectedDuringLoad);
        EventDispatcher<BossLevelSelectCloseEvent>.Dispatch();
        AKSelectionChange.Post(gameObject);
    }

    public void OnSelectionCancel()
    {
    }
}
