using UnityEngine;
using UnityEngine.EventSystems;

public class UiMenuItemControllerBase : MonoBehaviour, ISelectHandler, IDeselectHandler
{
	private UiMenuScreenController mMenuScreenController;

	protected virtual void Start()
	{
		mMenuScreenController = GetComponentInParent<UiMenuScreenController>();
	}

	public virtual void OnSelect(BaseEventData eventData)
	{
		if (mMenuScreenController)
		{
			mMenuScreenController.OnMenuScreenItemSelected();
		}
	}

	public virtual void OnDeselect(BaseEventData eventData)
	{
	}
}
