/*
 * Lists every bee guard in a grid, showing each one's icon, model and text once it is rescued and
 * a locked placeholder before that. Start creates a fixed number of slots, with the level bee
 * guards first and the overworld bees after them. PrepareScreenData then reads each slot's rescued
 * and viewed flags from SavegameManager. ShowScreen redraws icons and badges from those flags.
 * OnSelectionChange fills the description panel and writes the viewed flag back to the save the
 * first time a rescued bee is selected, and HideScreen saves the slot once if any were marked.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeeGuardScreenController : UiMenuScreenController, IUIListSelectionDelegate
{
    public BeeGuardItemDescriptionController DescriptionController;
    public TextData BeeGuardText;
    public LocalisedTextObject MissingBeeTitle;
    public LocalisedTextObject MissingBeeText;
    public GameObject ListItemPrefab;
    public Transform ScrollContent;
    public BeeGuardDataList BeeGuardDataList;
    public BeeGuardDataList OverworldBeeDataList;

    public Sprite LockedIcon;

    public WorldSetup WorldSetup2DLevels;
    public WorldSetup WorldSetupKillBaddies;
    public WorldSetup WorldSetupEscapePuzzles;
    public WorldSetup WorldSetupCollection;

    private LocalisationGameUtility mBeeConversationGameUtility;
    private UIMenuListItemController[] mListItems;
    private Vector3 mContentsInitialPos;
    /// <summary>
    /// Parallel to mListItems: slot i drives row i. Entries are objects, so edits made through a
    /// local reference to an entry change the array's entry.
    /// </summary>
    private BeeGuardItemData[] mBeeGuardItems;
    private bool mIsDirty = false;

    private NotificationViewedEvent mNotificationUpdatedEvent = new NotificationViewedEvent();

    public override int NotificationCount
    {
        get
        {
            mNotificationCount = 0;
            for (int i = 0; i < mBeeGuardItems.Length; ++i)
            {
                if (mBeeGuardItems[i].IsUnlocked && !mBeeGuardItems[i].HasViewed)
                {
                    mNotificationCount++;
                }
            }
            return mNotificationCount;
        }
    }

    protected override void Start()
    {
        base.Start();

        mContentsInitialPos = ScrollContent.position;
        mBeeConversationGameUtility = new LocalisationGameUtility(BeeGuardText);

        int itemCount = BeeGuardData.MaxBeeGuards;
        mBeeGuardItems = new BeeGuardItemData[itemCount];
        mListItems = new UIMenuListItemController[itemCount];

        // set the ontop-of grid layout cell size to match that of each bee icon for preview animation.
        Vector2 cellSize = ScrollContent.GetComponentWithAssert<GridLayoutGroup>().cellSize;

        // Slots 0 to beeGuardIndexStart - 1 come from BeeGuardDataList, and the last
        // MaxOverworldBees slots come from OverworldBeeDataList. Example: with MaxBeeGuards 30 and
        // MaxOverworldBees 5, slots 0 to 24 are level bees and slot 27 reads OverworldBeeDataList
        // entry 2.
        int beeGuardIndexStart = BeeGuardData.MaxBeeGuards - BeeGuardData.MaxOverworldBees;
        for (int i = 0; i < itemCount; ++i)
        {
            if (i < beeGuardIndexStart)
            {
                mBeeGuardItems[i] = new BeeGuardItemData(BeeGuardDataList.beeGuards[i], false);
            }
            else
            {
                int beeGuardDataListIndex = i - beeGuardIndexStart;
                mBeeGuardItems[i] = new BeeGuardItemData(OverworldBeeDataList.beeGuards[beeGuardDataListIndex], true);
            }

            GameObject listItem = Instantiate(ListItemPrefab, ScrollContent);
            UIMenuListItemController listItemController = listItem.GetComponentWithAssert<UIMenuListItemController>();
            // Rows start with the bee's own icon and are sized to the grid cell; ShowScreen swaps
            // in LockedIcon for bees not yet rescued.
            listItemController.SetItem(i, mBeeGuardItems[i].BeeGuardData.Icon);
            listItemController.SetIconSize(cellSize);

            // Assign select delegate after SetItem or listItemController.OnSelect() will be called
            listItemController.selectDelegate = this;

            mListItems[i] = listItemController;
        }

        mNotificationUpdatedEvent.MenuScreenController = this;
    }

    public override void ShowScreen(bool isNavigationForward)
    {
        // Apply the initial state of all the elements, so that transitioning back into the screen
        // does not reveal Bee Guards that have been rescued already
        for (int i = 0; i < mBeeGuardItems.Length; ++i)
        {
            BeeGuardItemData beeGuardItem = mBeeGuardItems[i];
            // IsUnlocked and HasViewed are filled by PrepareScreenData; until it runs both are
            // false, so every row shows LockedIcon and no badge.
            Sprite icon = beeGuardItem.IsUnlocked ? beeGuardItem.BeeGuardData.Icon : LockedIcon;
            mListItems[i].SetItem(i, icon);
            mListItems[i].SetNotificationVisible(beeGuardItem.IsUnlocked && !beeGuardItem.HasViewed);
        }
        
        ScrollContent.position = mContentsInitialPos;
        ResetLastSelected();
        m_firstSelected = mListItems[0].gameObject;

        base.ShowScreen(isNavigationForward);
    }

    public override void HideScreen(bool isNavigationForward)
    {
        base.HideScreen(isNavigationForward);
        
        if (mIsDirty)
        {
            MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(SavegameManager.instance.SaveSlot());
            mIsDirty = false;
        }
    }

    public void OnSelectionChange(int listIndex)
    {
        BeeGuardItemData beeGuardItemData = mBeeGuardItems[listIndex];
        BeeGuardData beeGuardData = beeGuardItemData.BeeGuardData;

        string title        = mBeeConversationGameUtility.GetText(beeGuardData.NameIndex, PlayerType.MainPlayer);
        string description  = mBeeConversationGameUtility.GetText(beeGuardData.DescriptionIndex, PlayerType.MainPlayer);

        if (beeGuardItemData.IsUnlocked)
        {
            // Preview is null, so the description controller hides its image and shows the bee
            // model from beeGuardData instead.
            DescriptionController.UpdateDescription(title, null, description, beeGuardData);

            if(!beeGuardItemData.HasViewed)
            {
                // Overworld bees are saved by their data asset, and level bees by the challenge
                // type, world index and level index recorded in PrepareWorldBeeGuardData.
                if (beeGuardItemData.IsOverworldBee)
                {
                    MonoBehaviourSingleton<SavegameManager>.instance.SetOverworldBeeGuardViewed(beeGuardData);
                }
                else
                {
                    MonoBehaviourSingleton<SavegameManager>.instance.SetBeeGuardViewed(beeGuardItemData.ChallengeType, beeGuardItemData.WorldIndex, beeGuardItemData.LevelIndex);
                }
                
                beeGuardItemData.HasViewed = true;
                mListItems[listIndex].SetNotificationVisible(false);

                // Lowers the count last computed by NotificationCount and dispatches it so the
                // pause menu can update this screen's tab badge.
                mNotificationCount--;
                mNotificationUpdatedEvent.NotificationCount = mNotificationCount;
                EventDispatcher<NotificationViewedEvent>.Dispatch(mNotificationUpdatedEvent);
                mIsDirty = true;
            }
        }
        else
        {
            // Not rescued: shows the shared missing-bee title and text with LockedIcon, and passes
            // null bee data for the model.
            DescriptionController.UpdateDescription(mBeeConversationGameUtility.GetText(MissingBeeTitle.LocalisedTextIndex, PlayerType.MainPlayer), LockedIcon, 
                                                    mBeeConversationGameUtility.GetText(MissingBeeText.LocalisedTextIndex, PlayerType.MainPlayer), null);
        }

        OnMenuScreenItemSelected();
    }

    // Assigns each BeeGuardDataRescued and BeeGuardDataViewed struct a world and data index for saving
    private void PrepareBeeGuardData()
    {
        // Covers the 2D, Collection and EscapePuzzles setups; each level that has a bee guard
        // fills the slot matched by reference in BeeGuardDataList.
        PrepareWorldBeeGuardData(WorldSetup2DLevels.worlds);
        PrepareWorldBeeGuardData(WorldSetupCollection.worlds);
        //No bees unlocked in kill baddies.
        PrepareWorldBeeGuardData(WorldSetupEscapePuzzles.worlds);

        var savegameManager = SavegameManager.instance;
        
        //Prepare overworld bees.
        int overworldIndexStart = BeeGuardData.MaxBeeGuards - BeeGuardData.MaxOverworldBees;
        // Overworld bees fill the last slots in list order, starting at the same offset Start
        // used, so both loops must see OverworldBeeDataList in the same order.
        for (int i = 0; i < OverworldBeeDataList.beeGuards.Length; ++i)
        {
            BeeGuardItemData beeGuardItemData = mBeeGuardItems[overworldIndexStart];
            BeeGuardData beeGuardData = OverworldBeeDataList.beeGuards[i];

            beeGuardItemData.IsUnlocked = savegameManager.GetOverworldBeeGuardRescued(beeGuardData);
            beeGuardItemData.HasViewed = savegameManager.GetOverworldBeeGuardViewed(beeGuardData);
            overworldIndexStart++;
        }
    }

    private void PrepareWorldBeeGuardData(WorldData[] worldDataList)
    {
        SavegameManager savegameManager = SavegameManager.instance;

        // worldIndex and levelIndex are positions inside this one setup's arrays, and together
        // with challengeType they form the key passed to the save calls.
        for (int worldIndex = 0; worldIndex < worldDataList.Length; ++worldIndex)
        {
            WorldData worldData = worldDataList[worldIndex];

            for (int levelIndex = 0; levelIndex < worldData.levels.Length; ++levelIndex)
            {
                LevelData levelData = worldData.levels[levelIndex];

                // Does the level data have a Bee Guard associated with it?
                if (levelData.beeGuardData != null)
                {
                    // Determine which bee guard UI item this belongs to
                    int foundIndex = -1;
                    // Finds the slot by reference equality against BeeGuardDataList, which Start
                    // used in the same order for the first slots.
                    for(int j = 0; j < BeeGuardDataList.beeGuards.Length; ++j)
                    {
                        if(levelData.beeGuardData == BeeGuardDataList.beeGuards[j])
                        {
                            foundIndex = j;
                            break;
                        }
                    }
                        
                    BeeGuardItemData beeGuardItemData = mBeeGuardItems[foundIndex];

                    beeGuardItemData.ChallengeType  = worldData.challengeType;
                    beeGuardItemData.WorldIndex     = worldIndex;
                    beeGuardItemData.LevelIndex     = levelIndex;
                    beeGuardItemData.IsUnlocked     = savegameManager.GetBeeGuardRescued(worldData.challengeType, worldIndex, levelIndex);
                    beeGuardItemData.HasViewed      = savegameManager.GetBeeGuardViewed(worldData.challengeType, worldIndex, levelIndex);
                }
            }
        }
    }

    public override void PrepareScreenData()
    {
        // When this screen is one of PauseMenuController's ParentMenuScreens, Pause calls this
        // before the tab badges read NotificationCount.
        PrepareBeeGuardData();
    }

    public void OnSelectionSubmit(int listIndex)
    {
    }

    public void OnSelectionCancel()
    {
        // Ignored while the canvas group is not interactable; otherwise it closes the whole menu
        // stack.
        if (!mCanvasGroup.interactable) { return; }

        m_menuController.PopAllScreens();
    }

    /// <summary>
    /// Per-slot state: the bee asset and its save flags, plus, for level bees, the key used to read
    /// and write those flags.
    /// </summary>
    private class BeeGuardItemData
    {
        public BeeGuardData BeeGuardData;
        public bool IsUnlocked;
        public bool HasViewed;
        public int  WorldIndex;
        public int  LevelIndex;
        public WorldData.ChallengeType ChallengeType;
        public bool IsOverworldBee;

        private BeeGuardItemData() { }

        public BeeGuardItemData(BeeGuardData beeGuardData, bool isOverworldBee)
        {
            BeeGuardData = beeGuardData;
            IsOverworldBee = isOverworldBee;
        }
    }
}
