/*
 * Fills a list with one row per public stat each time the screen is shown and pops the screen on
 * cancel. Rows are instantiated only until the child count matches the stat count, so later
 * showings reuse them. Each row gets a localised name and the profile's global stat at the same
 * index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FrontendStatsScreenController : UiMenuScreenController, ICancelHandler 
{
    public Transform m_contentTransform;
    public GameObject m_statItemPrefab;
    public PublicStatSetup m_publicStatData;

    public override void ShowScreen(bool isNavigationForward)
    {
        // The rows are filled before the base class shows the screen.
        ShowStats();
        base.ShowScreen(isNavigationForward);
    }

    private void ShowStats()
    {
        SystemManager systemManager = SystemManager.instance;
        Profile profile = systemManager.profile;
        if (m_publicStatData == null)
        {
            // Without stat data, the rows keep whatever they held before.
            return;
        }

        GameObject newStatItemObject;
        // Only missing rows are created; extra children are never removed.
        while (m_contentTransform.childCount < m_publicStatData.data.Length)
        {
            newStatItemObject = GameObject.Instantiate(m_statItemPrefab);
            newStatItemObject.transform.SetParent(m_contentTransform, false);
        }

        var localisation = new LocalisationGameUtility(m_publicStatData.text, false);

        for (int index = 0; index < m_publicStatData.data.Length; index ++)
        {
            Transform child = m_contentTransform.GetChild(index);
            StatItemController controller = child.GetComponent<StatItemController>();
            controller.statName.text = localisation.GetText(m_publicStatData.data[index].nameIndex, PlayerType.MainPlayer);
            // The data index is also the index into globalStats, so both lists must share the same
            // order.
            controller.statValue.text = string.Format("{0}", profile.globalStats[index]);
        }
    }

    public void OnCancel(BaseEventData eventData)
    {
        m_menuController.PopScreen(this, false);
    }
}
