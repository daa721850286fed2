/*
 * Fills in the detail screen for the achievement the grid screen last selected, reading its index
 * from the grid controller's m_currentAchievement. Name and description text come from the
 * achievement setup's text data, and the unlocked flag comes from the profile. Secret achievements
 * that are still locked show placeholder text and the image's original sprite instead. Cancel pops
 * this screen off the menu stack.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FrontendAchievementsDetailController : UiMenuScreenController, ICancelHandler
{
    [SerializeField] FrontendAchievementsGridController m_achievementsGridController;
    [SerializeField] Image m_achievementImage;
    [SerializeField] Text m_achievementName;
    [SerializeField] Text m_achievementDescription;
    [SerializeField] TextData m_achievementSecretText;
    [SerializeField] AchievementSetup m_achievementSetup;

    private Sprite m_hiddenSprite;

    protected override void Awake()
    {
        base.Awake();

        // Keeps the sprite the image starts with as the hidden icon for locked secret
        // achievements; it must be captured here, before ShowDetail replaces it.
        m_hiddenSprite = m_achievementImage.sprite;
    }

    override public void ShowScreen(bool isNavigationForward)
    {
        // Content is filled in before the base class shows the screen.
        ShowDetail();
            
        base.ShowScreen(isNavigationForward);
    }

    public void ShowDetail()
    {
        var system = SystemManager.instance;
        Profile profile = system.profile;

        var achievementsUtils = new LocalisationGameUtility(m_achievementSetup.text, false);

        var unlocked = profile.achievements[m_achievementsGridController.m_currentAchievement].unlocked;

        var data = m_achievementSetup.data[m_achievementsGridController.m_currentAchievement];
        // Name and description are consecutive text entries: with NameIndex 4, the name is entry 4
        // and the description is entry 5.
        var nameindex = data.NameIndex;

        if (data.Secret)
        {
            if (unlocked)
            {
                m_achievementName.text = achievementsUtils.GetText(nameindex, PlayerType.MainPlayer);
                m_achievementDescription.text = achievementsUtils.GetText(nameindex + 1, PlayerType.MainPlayer);
                m_achievementImage.sprite = data.IconUnlocked;
            }
            else
            {
                // Locked secrets read entries 0 and 1 of the separate secret text data.
                var achievementsSecretUtils = new LocalisationGameUtility(m_achievementSecretText, false);
                m_achievementName.text = achievementsSecretUtils.GetText(0, PlayerType.MainPlayer);
                m_achievementDescription.text = achievementsSecretUtils.GetText(1, PlayerType.MainPlayer);
                m_achievementImage.sprite = m_hiddenSprite;
            }
        }
        else
        {
            m_achievementName.text = achievementsUtils.GetText(nameindex, PlayerType.MainPlayer);
            m_achievementDescription.text = achievementsUtils.GetText(nameindex + 1, PlayerType.MainPlayer);
            m_achievementImage.sprite = unlocked ? data.IconUnlocked : data.IconLocked;
        }
    }

    public void OnCancel(BaseEventData eventData)
    {
        m_menuController.PopScreen(this, false);
    }
}
