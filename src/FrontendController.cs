/*
 * Front-end menu controller that polls input from any player each frame while the first screen is
 * fully shown. One button quits the application, and another opens save selection when cached save
 * slots exist. While the first screen is up, the controller switches the current Rewired UI input
 * module to the system player, and it restores the earlier setting once the screen stack empties.
 * Handling InitialInteractionCompleteEvent turns the per-frame polling off, and closing save
 * selection turns it back on only if save slots are cached.
 */
using UnityEngine;

using Rewired;
using Rewired.Integration.UnityUI;

public class FrontendController : FrontendControllerBase 
{	
	public UiMenuScreenController SaveSelectViewController;
	public UIGameDemoFrontendViewController GameDemoFrontendViewController;

	private RewiredStandaloneInputModule mRewiredStandaloneInputModule;
	/// <summary>
	/// Holds the setting the input module had before this controller changed it. It is written
	/// once, when the module is first captured, and restored when the stack empties.
	/// </summary>
	private bool mWasUsingRewiredSystemPlayer;

	protected override void Awake()
	{
		base.Awake();

		EventDispatcher<InitialInteractionCompleteEvent>.Subscribe(OnInitialInteractionCompleteEvent);
	}

	protected override void OnDestroy()
	{
		EventDispatcher<InitialInteractionCompleteEvent>.Unsubscribe(OnInitialInteractionCompleteEvent);

		base.OnDestroy();
	}		

	void Update()
	{
		// Input is ignored while the first screen is hidden or mid-transition, so a press during
		// an animation cannot trigger quit or navigation.
		if (!m_firstScreenController.IsShowing || m_firstScreenController.IsTransitioning)
			return;

		Player input = SystemManager.instance.GetInput(PlayerType.AnyInput);

		if (input.GetButtonDown(36))
		{					
			SystemManager.userEngagement.StopUserDiscovery();
			SystemManager.instance.EnableAllInputMaps(false);
			Application.Quit();
		}
		else if (MonoBehaviourSingleton<SavegameManager>.instance.CheckCachedSlots() && input.GetButtonDown(85))
		{
			SystemManager.userEngagement.StopUserDiscovery();
			PushScreen(SaveSelectViewController, true);
			ShowFrontendViewDemoPrompt(false);
			// Disabling the component stops Update from polling until the save-select screen is
			// hidden again.
			this.enabled = false;
		}
	}

	public override void OnUIViewControllerShown(UIViewController viewController)
	{
		base.OnUIViewControllerShown(viewController);

		if (viewController == m_firstScreenController)
		{
			ShowFrontendViewDemoPrompt(true);

			// The module is captured only once, so later shows of the first screen keep the saved
			// original setting instead of overwriting it with true.
			if (!mRewiredStandaloneInputModule)
			{
				mRewiredStandaloneInputModule = (UnityEngine.EventSystems.EventSystem.current.currentInputModule as RewiredStandaloneInputModule);
				mWasUsingRewiredSystemPlayer = mRewiredStandaloneInputModule.UseRewiredSystemPlayer;
				mRewiredStandaloneInputModule.UseRewiredSystemPlayer = true;
			}
		}
	}

	public override void OnUIViewControllerHidden(UIViewController viewController)
	{
		base.OnUIViewControllerHidden(viewController);

		if(viewController == SaveSelectViewController)
		{
			// Polling resumes only when cached slots exist, which is the same condition checked
			// before opening this screen.
			this.enabled = MonoBehaviourSingleton<SavegameManager>.instance.CheckCachedSlots();
			ShowFrontendViewDemoPrompt(true);
		}

		if (IsEmpty() && mRewiredStandaloneInputModule)
		{
			mRewiredStandaloneInputModule.UseRewiredSystemPlayer = mWasUsingRewiredSystemPlayer;
		}
	}

	void OnInitialInteractionCompleteEvent(InitialInteractionCompleteEvent ev)
	{
		// Unsubscribes at once, so the handler runs at most once for the subscription made in
		// Awake.
		EventDispatcher<InitialInteractionCompleteEvent>.Unsubscribe(OnInitialInteractionCompleteEvent);

		ShowFrontendViewDemoPrompt(false);

		this.enabled = false;
	}

	public override void RefreshSavegameState()
	{		
	}

	private void ShowFrontendViewDemoPrompt(bool enable)
	{
	}
}
