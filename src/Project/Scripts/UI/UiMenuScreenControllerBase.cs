using UnityEngine;
using UnityEngine.EventSystems;

public class UiMenuScreenControllerBase : UIViewController
{
	[SerializeField]
	protected GameObject m_firstSelected;

	protected UiMenuController m_menuController;

	private GameObject mLastSelected;
	private bool mShowImmediately;

	public void OpenScreen(UiMenuController menuController, bool isNavigationForward, bool showImmediately)
	{
		m_menuController = menuController;
		UIViewControllerDelegate = menuController;
		mShowImmediately = showImmediately;
		ShowScreen(isNavigationForward);
	}

	public void CloseScreen(bool isNavigationForward, bool hideImmediately)
	{
		mShowImmediately = hideImmediately;
		HideScreen(isNavigationForward);
	}

	public virtual void ShowScreen(bool isNavigationForward)
	{
		Show(mShowImmediately);

		if (mCanvasGroup)
		{
			mCanvasGroup.interactable = true;
		}

		GameObject selected = (!isNavigationForward && mLastSelected) ? mLastSelected : m_firstSelected;
		if (EventSystem.current && selected)
		{
			EventSystem.current.SetSelectedGameObject(selected);
		}
	}

	public virtual void HideScreen(bool isNavigationForward)
	{
		if (isNavigationForward && EventSystem.current)
		{
			GameObject selected = EventSystem.current.currentSelectedGameObject;
			if (selected && selected.transform.IsChildOf(transform))
			{
				mLastSelected = selected;
			}
		}

		if (mCanvasGroup)
		{
			mCanvasGroup.interactable = false;
		}

		Hide(mShowImmediately);
	}

	public virtual bool CanHideScreen()
	{
		return !IsTransitioning;
	}

	public void ResetLastSelected()
	{
		mLastSelected = null;
	}

	protected virtual void OnDestroy()
	{
		m_menuController = null;
		mLastSelected = null;
	}
}
