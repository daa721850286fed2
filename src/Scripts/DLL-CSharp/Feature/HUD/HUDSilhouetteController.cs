/*
 * Drives a full-screen silhouette view that fades the screen to and from black, and turns its
 * state into fade events. Showing the view dispatches FadeOutStart, then FadeOutEnd once it is
 * shown; hiding dispatches FadeInStart, then FadeInEnd. The canvas is kept in step with the view's
 * visibility. DoActionBehindScreenFade chains these steps: pause, fade to black, unpause, run the
 * action, wait a frame, then fade back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HudSilhouetteController : DestroyableMonoBehaviourSingleton<HudSilhouetteController>,
	IUIViewControllerDelegate
{
	public Canvas Canvas;

	/// <summary>
	/// Fade in here means the view is hiding, going from black to clear, so this is the inverse of
	/// IsFadeOut.
	/// </summary>
	public bool IsFadeIn { get { return !this.mSilhouetteViewController.IsShowing; } }

	public bool IsFadeOut { get { return this.mSilhouetteViewController.IsShowing; } }

	public bool IsAnimating { get { return this.mSilhouetteViewController.IsTransitioning; } }

	public bool IsVisible { get { return this.mSilhouetteViewController.IsVisible; } }

	private UIViewController mSilhouetteViewController;

	protected override void Awake()
	{
		base.Awake();

		this.mSilhouetteViewController = this.GetComponentInChildrenWithAssert<UIViewController>(false);

		this.mSilhouetteViewController.UIViewControllerDelegate = this;

		// Matches the canvas to the view's starting state; later changes arrive through
		// OnUIViewControllerVisibilityChanged.
		this.Canvas.enabled = !this.mSilhouetteViewController.HideOnStart;
	}

	public void Animate(bool toBlack)
	{
		bool shouldBeVisible = toBlack;

		// if the silhouette is currently where it needs to be we won't animate
		if (shouldBeVisible == this.mSilhouetteViewController.IsShowing)
		{
			return;
		}

		if (shouldBeVisible)
		{
			EventDispatcher<FadeOutStart>.Dispatch();
			this.mSilhouetteViewController.Show(false);
		}
		else
		{
			EventDispatcher<FadeInStart>.Dispatch();
			this.mSilhouetteViewController.Hide(false);
		}
	}

	//
	// UI view controller delegate
	//

	public void OnUIViewControllerShown(UIViewController viewController)
	{
		// fade out finished
		EventDispatcher<FadeOutEnd>.Dispatch();
	}

	public void OnUIViewControllerHidden(UIViewController viewController)
	{
		// fade in finished
		EventDispatcher<FadeInEnd>.Dispatch();
	}

	public void OnUIViewControllerVisibilityChanged(UIViewController viewController)
	{
		this.Canvas.enabled = this.mSilhouetteViewController.IsVisible;
	}

	public void OnUIViewControllerUpdateContent(UIViewController viewController)
	{
	}

	public void DoActionBehindScreenFade(System.Action onFadeAction)
	{
		StartCoroutine(DoActionBehindScreenFadeCoroutine(onFadeAction));
	}

	private System.Collections.IEnumerator DoActionBehindScreenFadeCoroutine(System.Action onFadeAction)
	{
		Singleton<PauseController>.instance.Pause(true);

		Animate(true);
		// Polls each frame until the show transition ends, so the action runs only once the screen
		// is covered.
		while(IsAnimating)
			yield return null;

		Singleton<PauseController>.instance.Pause(false);

		onFadeAction.Invoke();
		// The action's effects get one frame before the fade back to clear begins.
		yield return null;

		Animate(false);
	}
}

/// Event called when silhouette starts fading out
public class FadeOutStart : EventParams { }

/// Event called when silhouette finishes fading out
public class FadeOutEnd : EventParams { }

/// <summary>
/// Wraps FadeOutEnd as a check; the attributes give its display name and category.
/// </summary>
[ParadoxNotion.Design.Name("Check Fade Out End")]
[ParadoxNotion.Design.Category("Scriptos/Event Dispatcher")]
public class CheckFadeOutEnd : CheckEventDispatcherEvent<FadeOutEnd> { }

/// Event called when silhouette starts fading in
public class FadeInStart : EventParams { }

/// Event called when silhouette finishes fading in
public class FadeInEnd : EventParams { }
