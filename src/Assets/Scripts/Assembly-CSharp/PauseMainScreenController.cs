/*
 * Pause menu root screen. ShowScreen hides restart and quit items for the final-boss tutorial case
 * and picks a first selection for 2D or 3D scenes. It shows the tonic selection item only when the
 * world supports tonics and the MetVendi stat is 1. Tonic container events are subscribed on show
 * and unsubscribed on hide and destroy. Opening the container disables the main items and legend,
 * and cancelling it restores them. In 2D scenes CanHideScreen refuses to hide and instead asks the
 * container to close; an AcceptTonicMenuContainerCloseEvent then pops every screen. The quit, hub
 * and restart buttons go through a confirmation message box to PauseMenuController.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class PauseMainScreenController : UiMenuScreenController
{
	public GameObject FirstSelected2D;

	public GameObject FirstSelected3D;

	public GameObject TonicSelectionMenuItem;

	public UITonicSelectionViewController TonicSelectionViewController;

	public GameObject Restart2DItem;

	public GameObject Quit2DItem;

	public CanvasGroup MainScreenInteractables;

	public WorldID FirstBossLevel;

	public GameObject Legend;

	public override void ShowScreen(bool isNavigationForward)
	{
		WorldInfo instance = DestroyableMonoBehaviourSingleton<WorldInfo>.instance;
		// Tutorial case hides both restart and quit; a 2D final-boss world outside the tutorial
		// hides only restart.
		if (IsTutorialActive())
		{
			Restart2DItem.SetActive(false);
			Quit2DItem.SetActive(false);
		}
		else if (instance.IsScene2D && instance.worldData.challengeType == WorldData.ChallengeType.FinalBoss)
		{
			Restart2DItem.SetActive(false);
		}
		// Assigned before base.ShowScreen so the base call sees the scene-specific first
		// selection.
		m_firstSelected = (instance.IsScene2D ? FirstSelected2D : FirstSelected3D);
		base.ShowScreen(isNavigationForward);
		// The tonic item appears only when the stat equals exactly 1.
		if (instance.IsTonicActivationSupported && DestroyableMonoBehaviourSingleton<GameStatManager>.instance.GetCurrentValue(EGameStats.MetVendi) == 1)
		{
			TonicSelectionMenuItem.SetActive(true);
			TonicSelectionViewController.Show();
		}
		else
		{
			TonicSelectionMenuItem.SetActive(false);
		}
		// Resets any disabled state left by an open tonic container on an earlier visit.
		MainScreenInteractables.interactable = true;
		Legend.SetActive(true);
		EventDispatcher<CancelTonicMenuContainerEvent>.Subscribe(OnCancelTonicMenuContainerEvent);
		EventDispatcher<AcceptTonicMenuContainerCloseEvent>.Subscribe(OnAcceptTonicMenuContainerCloseEvent);
		// The open-container handler is subscribed only in 2D scenes.
		if (instance.IsScene2D)
		{
			EventDispatcher<OpenTonicMenuContainerEvent>.Subscribe(OnOpenTonicMenuContainerEvent);
		}
	}

	public override void HideScreen(bool isNavigationForward)
	{
		base.HideScreen(isNavigationForward);
		EventDispatcher<CancelTonicMenuContainerEvent>.Unsubscribe(OnCancelTonicMenuContainerEvent);
		EventDispatcher<OpenTonicMenuContainerEvent>.Unsubscribe(OnOpenTonicMenuContainerEvent);
		EventDispatcher<AcceptTonicMenuContainerCloseEvent>.Unsubscribe(OnAcceptTonicMenuContainerCloseEvent);
	}

	/// <summary>
	/// Also unsubscribes here, in case the screen is destroyed while shown.
	/// </summary>
	protected override void OnDestroy()
	{
		EventDispatcher<CancelTonicMenuContainerEvent>.Unsubscribe(OnCancelTonicMenuContainerEvent);
		EventDispatcher<OpenTonicMenuContainerEvent>.Unsubscribe(OnOpenTonicMenuContainerEvent);
		EventDispatcher<AcceptTonicMenuContainerCloseEvent>.Unsubscribe(OnAcceptTonicMenuContainerCloseEvent);
		base.OnDestroy();
	}

	protected override void OnUIViewHidden()
	{
		base.OnUIViewHidden();
		// The tonic view is hidden only when it is visible and its menu item is active.
		if (TonicSelectionViewController.IsVisible && TonicSelectionMenuItem.activeSelf)
		{
			TonicSelectionViewController.Hide();
		}
	}

	public void OnContinueSelected()
	{
		m_menuController.PopAllScreens();
	}

	public void OnUnlockSelected()
	{
		MonoBehaviourSingleton<SystemManager>.instance.ShowFullGameStoreProduct();
	}

	public void OnSaveAndQuitSelected()
	{
		// These handlers expect m_menuController to be a PauseMenuController; the as cast yields
		// null otherwise.
		PauseMenuController pauseMenuController = m_menuController as PauseMenuController;
		// QuitToMainMenu is passed to the message box as its callback instead of being called
		// directly.
		DestroyableMonoBehaviourSingleton<MessageBoxController>.instance.Show(MessageBoxText.QuitToFrontend, pauseMenuController.QuitToMainMenu);
	}

	public void OnSaveAndContinueSelected()
	{
		PauseMenuController pauseMenuController = m_menuController as PauseMenuController;
		pauseMenuController.SaveAndContinue();
	}

	public void OnReturnToHubSelected()
	{
		PauseMenuController pauseMenuController = m_menuController as PauseMenuController;
		DestroyableMonoBehaviourSingleton<MessageBoxController>.instance.Show(MessageBoxText.QuitToHub, pauseMenuController.QuitToHub);
	}

	public void OnRestartSelected()
	{
		PauseMenuController pauseMenuController = m_menuController as PauseMenuController;
		DestroyableMonoBehaviourSingleton<MessageBoxController>.instance.Show(MessageBoxText.RestartLevel, pauseMenuController.RestartLevel);
	}

	public void OnOpenTonicMenuContainerEvent(OpenTonicMenuContainerEvent ev)
	{
		MainScreenInteractables.interactable = false;
		Legend.SetActive(false);
	}

	public void OnCancelTonicMenuContainerEvent(CancelTonicMenuContainerEvent ev)
	{
		MainScreenInteractables.interactable = true;
		Legend.SetActive(true);
		mPlayAKSelectEvent = false;
		// Selection returns to the tonic item after the container is cancelled.
		EventSystem.current.SetSelectedGameObject(TonicSelectionMenuItem);
	}

	public void OnAcceptTonicMenuContainerCloseEvent(AcceptTonicMenuContainerCloseEvent ev)
	{
		// Completes the 2D close path that CanHideScreen starts by asking the container to close.
		m_menuController.PopAllScreens();
	}

	public override bool CanHideScreen()
	{
		WorldInfo instance = DestroyableMonoBehaviourSingleton<WorldInfo>.instance;
		// In 2D this always returns false, so the screen closes only through the container's
		// accept event.
		if (instance.IsScene2D)
		{
			EventDispatcher<AskTonicMenuContainerToCloseEvent>.Dispatch();
			return false;
		}
		return base.CanHideScreen();
	}

	private bool IsTutorialActive()
	{
		WorldInfo instance = DestroyableMonoBehaviourSingleton<WorldInfo>.instance;
		if (!instance.IsScene2D)
		{
			return false;
		}
		if (instance.worldData.challengeType == WorldData.ChallengeType.FinalBoss)
		{
			// A first-boss attempt count of 0 or 1 counts as the tutorial; 2 or more does not.
			int levelAttempts = MonoBehaviourSingleton<SavegameManager>.instance.GetLevelAttempts(FirstBossLevel, LevelState.State1);
			if (levelAttempts <= 1)
			{
				return true;
			}
		}
		return false;
	}
}
