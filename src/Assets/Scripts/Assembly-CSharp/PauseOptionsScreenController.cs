/*
 * Raises CreditsShowEvent when credits are requested and CreditsHideEvent after every hide,
 * leaving the credits display to listeners.
 */
using UnityEngine;

public class PauseOptionsScreenController : UiMenuScreenController
{
	public GameObject DisplayItem;

	public GameObject ConsoleFirstSelected;

	protected override void Awake()
	{
		base.Awake();
	}

	public override void HideScreen(bool isNavigationForward)
	{
		base.HideScreen(isNavigationForward);
		EventDispatcher<CreditsHideEvent>.Dispatch();
	}

	public void OnShowCredits()
	{
		EventDispatcher<CreditsShowEvent>.Dispatch();
	}
}
