/*
 * Builds the achievements grid each time the screen is shown. It makes sure there is one child
 * item per configured achievement and grows the profile's achievement array to match. It then sets
 * each item's icon, click handler and cancel trigger. Clicking an item stores its index in
 * m_currentAchievement and pushes the detail screen, which reads that field. Cancel on the screen
 * or on any grid item pops this screen.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FrontendAchievementsGridController : UiMenuScreenController, ICancelHandler
{
    [SerializeField] GameObject m_gridItemPrefab;
    [SerializeField] UiMenuScreenController m_achievementsDetailController;
    [SerializeField] Transform m_achievementGridTransform;
    [SerializeField] AchievementSetup m_achievementSetup;

    public int m_currentAchievement;

    override public void ShowScreen(bool isNavigationForward)
    {
        ShowGrid();
        base.ShowScreen(isNavigationForward);
    }

    public void ShowGrid()
    {
        var system = SystemManager.instance;
        Profile profile = system.profile;

        if (m_achievementSetup == null)
        {
            // Without setup data the grid is left as it is.
            return;
        }

        // Ensure there are enough prefabs
        while (m_achievementGridTransform.childCount < m_achievementSetup.data.Length)
        {
            // This method only adds children; any beyond the data length are left as they are.
            var child = (GameObject)Instantiate(m_gridItemPrefab);
            child.transform.SetParent(m_achievementGridTransform, false);
        }

        if (profile.achievements.Length < m_achievementSetup.data.Length)
        {
            // Grows the profile array to the data length while keeping the existing unlocked
            // flags; for example, 3 stored entries and 5 configured achievements leave entries 3
            // and 4 false.
            var tempdata = new bool[m_achievementSetup.data.Length];
            for (var i = 0; i < profile.achievements.Length; i++)
            {
                tempdata[i] = profile.achievements[i].unlocked;
            }
            profile.achievements = new ProfileBase.Achievement[tempdata.Length];
            for (var i = 0; i < tempdata.Length; i++)
            {
                profile.achievements[i].unlocked = tempdata[i];
            }
        }

        for (int i = 0; i < m_achievementSetup.data.Length; ++i)
        {
            // Copies the loop variable so each click lambda captures its own index rather than the
            // shared i.
            var achievementIndex = i;

            var data = m_achievementSetup.data[i];
            var child = m_achievementGridTransform.GetChild(i);
            var achievementItem = child.GetComponent<AchievementGridItemController>();
                
            var unlocked = profile.achievements[i].unlocked;

            // Listeners and triggers are cleared first so that repeated ShowGrid calls don't stack
            // handlers on reused items.
            achievementItem.achievementButton.onClick.RemoveAllListeners();

            var newDeselectEvent = new EventTrigger.Entry();
            newDeselectEvent.eventID = EventTriggerType.Cancel;
            newDeselectEvent.callback.AddListener((baseEvent) => OnCancel(baseEvent));

            achievementItem.achievmentEvents.triggers.Clear();
            achievementItem.achievmentEvents.triggers.Add(newDeselectEvent);
                
            // Locked secret items get no sprite assignment and keep whatever sprite the item
            // already has.
            if (data.Secret)
            {
                if (unlocked)
                {
                    achievementItem.achievementImage.sprite = data.IconUnlocked;
                }
            }
            else
            {
                achievementItem.achievementImage.sprite = unlocked ? data.IconUnlocked : data.IconLocked;
            }

            achievementItem.achievementButton.onClick.AddListener(() => OnClick(achievementIndex));
        }

        // The first grid button is stored as the screen's m_firstSelected.
        var firstChild = m_achievementGridTransform.GetChild(0);
        AchievementGridItemController firstAchievementItem = firstChild.GetComponent<AchievementGridItemController>();
        m_firstSelected = firstAchievementItem.achievementButton.gameObject;
    }

    public void OnClick(int index)
    {
        m_currentAchievement = index;
        m_menuController.PushScreen(m_achievementsDetailController, true);
    }

    public void OnCancel(BaseEventData eventData)
    {
        m_menuController.PopScreen(this, false);
    }
}
