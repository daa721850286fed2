/*
 * Removes this screen through the menu controller's PopScreen whenever a cancel event reaches it.
 */
using UnityEngine.EventSystems;

public class PauseControllerHintsScreenController : UiMenuScreenController, ICancelHandler
{
	public void OnCancel(BaseEventData eventData)
	{
		m_menuController.PopScreen(this);
	}
}
