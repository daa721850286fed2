/*
 * Groups view controllers into sections, each pairing a Canvas with a UICanvasEnabler, and makes
 * itself the delegate of every listed controller in Awake. Visibility changes reported by a
 * controller are offered to the sections in order until one enabler returns true. The shown,
 * hidden and update callbacks are empty hooks for subclasses.
 */
using UnityEngine;

public class UIViewControllerContainer : MonoBehaviour, IUIViewControllerDelegate
{
	[System.Serializable]
	public class ContainerSection
	{
		public Canvas Canvas;
		public UIViewController[] ViewControllers;
		UICanvasEnabler mUICanvasEnabler;

		public void Init()
		{
			// Init must run before visibility callbacks reach this section, since the enabler is
			// created here; Awake does it for each non-null section.
			mUICanvasEnabler = new UICanvasEnabler(Canvas, ViewControllers);
		}

		public bool OnUIViewControllerVisibilityChanged(UIViewController viewController)
		{
			return mUICanvasEnabler.OnUIViewControllerVisibilityChanged(viewController);
		}
	}
	public ContainerSection[] ContainerSectionList;

	protected virtual void Awake()
	{
		for (int i = 0; i < ContainerSectionList.Length; ++i)
		{
			ContainerSection containerSection = ContainerSectionList[i];
			if(containerSection != null)
			{
				containerSection.Init();
				SetupUIViewControllerDelegates(containerSection.ViewControllers);
			}
		}
	}

	protected void SetupUIViewControllerDelegates(UIViewController[] viewControllers)
	{
		for (int i = 0; i < viewControllers.Length; ++i)
		{
			UIViewController viewController = viewControllers[i];
			// Unity's bool check skips empty and destroyed entries.
			if(viewController)
			{
				viewController.UIViewControllerDelegate = this;
			}
		}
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
		bool inputEnabled = false;
		for (int i = 0; i < ContainerSectionList.Length; ++i)
		{
			ContainerSection containerSection = ContainerSectionList[i];
			// Stops at the first section whose enabler returns true; later sections are not
			// consulted for this change.
			if (containerSection != null && containerSection.OnUIViewControllerVisibilityChanged(viewController))
			{
				inputEnabled = true;
				break;
			}
		}

	}

	public virtual void OnUIViewControllerUpdateContent(UIViewController viewController)
	{
	}
}
