/*
 * Enables a canvas while any of its view controllers is visible, and disables it otherwise. Each
 * controller's position in the constructor array becomes its bit in a visibility mask, and the
 * owner passes visibility changes through here.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class should only be used with UIViewControllers.
/// </summary>
public class UICanvasEnabler
{
	private Canvas mCanvas;
	private Dictionary<UIViewController, int> mViewControllersIndexTable;
	private int mVisibleViewControllersBitmask;

	private UICanvasEnabler() { } 

	public UICanvasEnabler(Canvas canvas, UIViewController[] viewControllers)
	{
		mCanvas = canvas;
		mCanvas.enabled = false;

		mViewControllersIndexTable = new Dictionary<UIViewController, int>(viewControllers.Length);
		for (int i = 0; i < viewControllers.Length; ++i)
		{
			UIViewController viewController = viewControllers[i];
			if (viewController != null)
			{
				// Null entries are skipped but still use up their index; a controller listed twice
				// keeps its last index.
				mViewControllersIndexTable[viewController] = i;
			}
		}
	}

	public bool OnUIViewControllerVisibilityChanged(UIViewController viewController)
	{
		int viewControllerIndex;
		if (mViewControllersIndexTable.TryGetValue(viewController, out viewControllerIndex))
		{
			if (viewController.IsVisible)
			{
				// With controllers 0 and 2 visible the mask is 0b101 = 5; hiding controller 0
				// leaves 4, so the canvas stays enabled until controller 2 hides too.
				mVisibleViewControllersBitmask |= (1 << viewControllerIndex);
			}
			else
			{
				mVisibleViewControllersBitmask &= ~(1 << viewControllerIndex);
			}
			mCanvas.enabled = mVisibleViewControllersBitmask != 0;
			return true;
		}
		// False means the controller is not tracked here, and the canvas state is left unchanged.
		return false;
	}
}
