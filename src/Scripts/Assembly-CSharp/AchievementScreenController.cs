/*
 * Shows achievements as a scrollable list with a detail panel, and tracks which unlocked
 * achievements the player has not yet looked at. Start builds one list row per achievement entry
 * and a lookup from row position to data entry, and every later call reads data through that
 * lookup. ShowScreen refreshes icons and badges from the profile. OnSelectionChange fills the
 * detail panel and marks an unlocked achievement viewed the first time it is selected, and
 * HideScreen then saves once if any were marked. NotificationCount and OnSelectionChange share the
 * cached unviewed count and report it through NotificationViewedEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementScreenController : UiMenuScreenController, IUIListSelectionDelegate
{
    public UIItemDescriptionController DescriptionController;
    public TextData AchievementText;
    public TextData SecretText;
    public GameObject ListItemPrefab;
    public Transform ScrollContent;
    public AchievementSetup AchievementDataList;

    public Sprite LockedIcon;
    public Sprite AchievedIcon;

    private LocalisationGameUtility mAchievementLocalisationGameUtility;
    private LocalisationGameUtility mSecretLocalisationGameUtility;
    /// <summary>
    /// One row per entry in AchievementDataList.data; row i shows the entry whose OrderInUI is i.
    /// </summary>
    private UIMenuListItemController[] mListItems;
    private Vector3 mContentsInitialPos;
    /// <summary>
    /// Set when an achievement is first marked viewed; HideScreen saves once and clears it.
    /// </summary>
    private bool mIsDirty = false;

    private NotificationViewedEvent mNotificationUpdatedEvent = new NotificationViewedEvent();
    /// <summary>
    /// Maps a list row to an index in AchievementDataList.data. Example: if data[0].OrderInUI is 2,
    /// slot 2 holds 0, so row 2 shows data[0].
    /// </summary>
    private int[] AchievementUIOrderLookUp;

    public override int NotificationCount
    {
        get
        {
            Profile profile = SystemManager.instance.profile;
            // Recounts from the profile on each read and stores the result in mNotificationCount,
            // which OnSelectionChange then decrements as items are viewed.
            mNotificationCount = 0;
            for (int i = 0; i < AchievementDataList.data.Length; ++i)
            {
                ProfileBase.Achievement achievement = profile.achievements[(int)AchievementDataList.data[i].AchievementType];
                if (achievement.unlocked && !achievement.viewed)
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
        mAchievementLocalisationGameUtility = new LocalisationGameUtility(AchievementText);
        mSecretLocalisationGameUtility = new LocalisationGameUtility(SecretText);

        mListItems = new UIMenuListItemController[AchievementDataList.data.Length];

        for (int i = 0; i < mListItems.Length; ++i)
        {
            GameObject listItem = Instantiate(ListItemPrefab, ScrollContent);
            mListItems[i] = listItem.GetComponentWithAssert<UIMenuListItemController>();
            mListItems[i].selectDelegate = this;
        }

        // Filled with -1 first; the next loop overwrites the slot named by each OrderInUI, so
        // every OrderInUI must lie between 0 and data.Length - 1.
        AchievementUIOrderLookUp = new int[AchievementDataList.data.Length];
        for (int i = 0; i < AchievementUIOrderLookUp.Length; ++i)
        {
            AchievementUIOrderLookUp[i] = -1;
        }
        for (int i = 0; i < AchievementDataList.data.Length; ++i)
        {
            AchievementUIOrderLookUp[AchievementDataList.data[i].OrderInUI] = i;
        }

        mNotificationUpdatedEvent.MenuScreenController = this;
    }

    public override void ShowScreen(bool isNavigationForward)
    {
        ScrollContent.position = mContentsInitialPos;
        ResetLastSelected();
        m_firstSelected = mListItems[0].gameObject;

        base.ShowScreen(isNavigationForward);

        Profile profile = SystemManager.instance.profile;

        Sprite achievementIcon = LockedIcon;
        for (int i = 0; i < mListItems.Length; ++i)
        {
            // Row i reads its achievement through the order lookup, so icons and badges follow
            // OrderInUI rather than data order.
            ProfileBase.Achievement achievement = profile.achievements[(int)AchievementDataList.data[AchievementUIOrderLookUp[i]].AchievementType];
            
            if (achievement.unlocked)
            {
                achievementIcon = AchievedIcon;
            }
            else
            {
                achievementIcon = LockedIcon;
            }

            mListItems[i].SetItem(i, achievementIcon);
            mListItems[i].SetNotificationVisible(achievement.unlocked && !achievement.viewed);

            mListItems[i].selectDelegate = this;
        }
    }

    public override void HideScreen(bool isNavigationForward)
    {
        base.HideScreen(isNavigationForward);

        // Saving only when the flag is set means opening and closing the screen without viewing a
        // new achievement writes nothing.
        if (mIsDirty)
        {
            MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(SavegameManager.instance.SaveSlot());
            mIsDirty = false;
        }
    }

    public void OnSelectionChange(int listIndex)
    {
        var data = AchievementDataList.data[AchievementUIOrderLookUp[listIndex]];

        var profile = SystemManager.instance.profile;
        var achievement = profile.achievements[(int)data.AchievementType];

        string title = mAchievementLocalisationGameUtility.GetText(data.NameIndex, PlayerType.MainPlayer);
        string description = mAchievementLocalisationGameUtility.GetText(data.DescriptionIndex, PlayerType.MainPlayer);

        if (achievement.unlocked)
        {
            DescriptionController.UpdateDescription(title, data.Preview, description);

            // First view only: clears the row badge, lowers the shared count, dispatches it so the
            // pause menu can update this tab's badge, and flags a save.
            if (!achievement.viewed)
            {
                achievement.viewed = true;
                mListItems[listIndex].SetNotificationVisible(false);

                mNotificationCount--;
                mNotificationUpdatedEvent.NotificationCount = mNotificationCount;
                EventDispatcher<NotificationViewedEvent>.Dispatch(mNotificationUpdatedEvent);
                mIsDirty = true;
            }
        }
        else if (!data.Secret)
        {
            DescriptionController.UpdateDescription(title, LockedIcon, description);
        }
        else
        {
            DescriptionController.UpdateDescription
                (
                    mSecretLocalisationGameUtility.GetText(0, PlayerType.MainPlayer),
                    LockedIcon, 
                    mSecretLocalisationGameUtility.GetText(1, PlayerType.MainPlayer)
                );
        }

        OnMenuScreenItemSelected();
    }

    public void OnSelectionSubmit(int listIndex)
    {
    }

    public void OnSelectionCancel()
    {
        // Cancel is ignored while the canvas group is not interactable; otherwise it closes the
        // whole menu stack rather than just this screen.
        if (!mCanvasGroup.interactable) { return; }

        m_menuController.PopAllScreens();
    }
}
