using UnityEngine;
using System.Collections.Generic;

public class UiMenuController : MonoBehaviour, IUIViewControllerDelegate
{
	[SerializeField]
	protected UiMenuScreenController m_firstScreenController;

	private List<UiMenuScreenControllerBase> mScreenStack = new List<UiMenuScreenControllerBase>();

	protected virtual void Awake()
	{
		if (m_firstScreenController)
		{
			m_firstScreenController.UIViewControllerDelegate = this;
		}
	}

	public bool IsEmpty()
	{
		return mScreenStack.Count == 0;
	}

	public UiMenuScreenControllerBase GetTopOfStack()
	{
		return mScreenStack.Count > 0 ? mScreenStack[mScreenStack.Count - 1] : null;
	}

	public void PushScreen(UiMenuScreenControllerBase screenController, bool showImmediately = false)
	{
		UiMenuScreenControllerBase topOfStack = GetTopOfStack();
		if (topOfStack == null)
		{
			ShowMenu();
		}
		else
		{
			topOfStack.CloseScreen(true, showImmediately);
		}

		mScreenStack.Add(screenController);
		screenController.OpenScreen(this, true, showImmediately);
	}

	public virtual void PopScreen(UiMenuScreenControllerBase screenController, bool showImmediately = true)
	{
		int index = mScreenStack.LastIndexOf(screenController);
		if (index < 0)
		{
			return;
		}

		bool wasTopOfStack = index == mScreenStack.Count - 1;
		mScreenStack.RemoveAt(index);
		screenController.CloseScreen(false, showImmediately);

		if (IsEmpty())
		{
			HideMenu();
		}
		else if (wasTopOfStack)
		{
			GetTopOfStack().OpenScreen(this, false, showImmediately);
		}
	}

	public virtual void PopAllScreens()
	{
		UiMenuScreenControllerBase topOfStack = GetTopOfStack();
		mScreenStack.Clear();

		if (topOfStack != null)
		{
			topOfStack.CloseScreen(false, false);
			HideMenu();
		}
	}

	protected virtual void ShowMenu()
	{
	}

	protected virtual void HideMenu()
	{
	}

	// IUIViewControllerDelegate
	public virtual void OnUIViewControllerShown(UIViewController viewController)
	{
	}

	public virtual void OnUIViewControllerHidden(UIViewController viewController)
	{
	}

	public virtual void OnUIViewControllerVisibilityChanged(UIViewController viewController)
	{
	}

	public virtual void OnUIViewControllerUpdateContent(UIViewController viewController)
	{
	}
}
