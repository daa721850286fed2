using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base class for the main ingame pause menu. This should not be used directly, use one of the child
/// classes, which can be found inside the PauseMenu folder.
/// </summary>
public class PauseMenuControllerBase : UiMenuController
{
	public GameObject m_pausePanel;
    public AK.Wwise.Event AKPauseEvent;
    public AK.Wwise.Event AKUnpauseEvent;

	/// <summary>
	/// True between this instance's Pause and Unpause; OnDestroy uses it to release a pause this
	/// instance still holds.
	/// </summary>
	private bool m_isPaused;
	private GameObject m_selectedEventObjectBeforePause;

	/// <summary>
	/// Kept in a field so the same callback instance is passed to both Subscribe and Unsubscribe.
	/// </summary>
	private EventDispatcher<SceneLoaderFinishedTasksEvent>.EventCallback m_sceneLoaderFinishedTasksEventCallback;
	/// <summary>
	/// True from a scene loader begin event until its finished event; while true, this instance
	/// holds one increment of m_pauseDisabledCount.
	/// </summary>
	private bool m_isSubscribedToSceneLoaderTasks;

	/// <summary>
	/// Almost all instances of the pause menu are disabled with static calls todisable and reenable them.
	/// This is problematic because if we enter a state in which the pause menu should be disabled, but
	/// the pause menu wasn't previously opened, we will never get a call to reenable the pause menu.
	/// For example: we pause the menu, the scene now showed the "loading" screen. During this time,
	/// music finishes loading, and we disable the "music loaded" controller with 
	/// MusicEventLoadedController.DisablePauseMenuOnFade().
	/// 
	/// If the player hits pause while the music is fading our (during the window of time before the
	/// scene is actually loaded), we want the music pause menu to not show up because the following 
	/// sequence of events will cause the "all music has loaded" hud notification to never show up:
	///
	/// Player pauses menu while music is fading out
	/// The new level scene is loaded
	/// Cutscene is started, but we are still paused
	/// Cutscene completes, and we unpause
	/// All music has loaded is disabled on this pause
	/// 
	/// But, the music pause menu wasn't open when we paused, so its opCount was never increment, meaning
	/// this instance was never enabled.
	/// 
	/// We use this tracking variable to disable the pause menu until after a scene loaded event.
	/// </summary>
	private static int m_pauseDisabledCount;

	/// <summary>
	/// Mirrors OnDisable, which keeps its subscriptions while the game is paused.
	/// </summary>
	protected virtual void OnEnable()
	{
		if (Singleton<PauseController>.instance.IsPaused)
		{
			// Do not enable pause if the Pause Controller is already paused
			return;
		}

		EventDispatcher<PauseMenuRequestPauseEvent>.Subscribe(OnPauseMenuRequestPause);
		EventDispatcher<PauseMenuRequestUnpauseEvent>.Subscribe(OnPauseMenuRequestUnpause);
		EventDispatcher<SceneLoaderBeginTasksEvent>.Subscribe(OnSceneLoaderBeginTasksEvent);
		// Must be assigned before the OnSceneLoaderBeginTasksEvent call below, because that call
		// subscribes it.
		m_sceneLoaderFinishedTasksEventCallback = OnSceneLoaderFinishedTasksEvent;

		// Catches a load already in progress, whose begin event was dispatched before this
		// subscription existed.
		if (!m_isSubscribedToSceneLoaderTasks && MonoBehaviourSingleton<SceneLoader>.exists && MonoBehaviourSingleton<SceneLoader>.instance.IsRunningTasks)
		{
			// If we didn't get a start event because this is the first time subscribing, and the Scene Loader is running tasks, signify that it has started running tasks now.
			OnSceneLoaderBeginTasksEvent(null);
		}
	}

	protected virtual void OnDisable()
	{
		// Keeping the subscriptions while paused lets a PauseMenuRequestUnpauseEvent still reach
		// this instance after it is disabled.
		if (Singleton<PauseController>.instance.IsPaused)
		{
			// Do not disable pause if the since the Pause Controller was paused when we got here
			return;
		}
		EventDispatcher<PauseMenuRequestPauseEvent>.Unsubscribe(OnPauseMenuRequestPause);
		EventDispatcher<PauseMenuRequestUnpauseEvent>.Unsubscribe(OnPauseMenuRequestUnpause);
		EventDispatcher<SceneLoaderBeginTasksEvent>.Unsubscribe(OnSceneLoaderBeginTasksEvent);
	}

	protected virtual void OnDestroy()
	{
		EventDispatcher<PauseMenuRequestPauseEvent>.Unsubscribe(OnPauseMenuRequestPause);
		EventDispatcher<PauseMenuRequestUnpauseEvent>.Unsubscribe(OnPauseMenuRequestUnpause);
		EventDispatcher<SceneLoaderBeginTasksEvent>.Unsubscribe(OnSceneLoaderBeginTasksEvent);

		// Returns this instance's increment of the shared counter, so a destroyed menu cannot
		// leave pausing disabled for the others.
		if (m_isSubscribedToSceneLoaderTasks)
		{
			// Don't disable pausing if this instance is being destroyed
			OnSceneLoaderFinishedTasksEvent(null);
		}

		// Without this, PauseController would stay paused after the menu that paused it is gone.
		if (m_isPaused)
		{
			Singleton<PauseController>.instance.Pause(false);
			m_isPaused = false;
		}
	}


	/// <summary>
	/// Pause input is ignored while m_pauseDisabledCount is above zero; the count is static and
	/// shared by every instance and caller.
	/// </summary>
	private void Update()
	{
		// Early out if we are disabled from pausing
		if (m_pauseDisabledCount > 0)
		{
			return;
		}

		if (!CheckForPauseInput())
		{
			return;
		}

		if (m_isPaused)
		{
			// A shown system UI counts as pause input every frame but blocks unpausing, so the
			// game stays paused until it closes.
			if (IsUnpausingAllowed())
			{
				Unpause();
			}
		}
		else
		{
			if (IsPausingAllowed())
			{
				Pause();
			}
		}
	}

	public override void PopAllScreens()
	{
		base.PopAllScreens();

		// Unpause automatically if we pop all screens
		Unpause();
	}

	public override void PopScreen(UiMenuScreenControllerBase screenController, bool showImmediately = true)
	{
		base.PopScreen(screenController, showImmediately);

		// Unpause automatically if we pop the last screen off the stack.
		if (IsEmpty())
		{
			Unpause();
		}
	}

	private void OnPauseMenuRequestPause(PauseMenuRequestPauseEvent ev)
	{
		if (!m_isPaused)
		{
			Pause();
		}
	}

	private void OnPauseMenuRequestUnpause(PauseMenuRequestUnpauseEvent ev)
	{
		if (m_isPaused)
		{
			Unpause();
		}
	}

	private void OnSceneLoaderBeginTasksEvent(SceneLoaderBeginTasksEvent ev)
	{
		// Each begin event is paired with one finished event, which undoes both this increment and
		// the subscription.
		DisablePause();

		EventDispatcher<SceneLoaderFinishedTasksEvent>.Subscribe(m_sceneLoaderFinishedTasksEventCallback);

		m_isSubscribedToSceneLoaderTasks = true;
	}
	private void OnSceneLoaderFinishedTasksEvent(SceneLoaderFinishedTasksEvent ev)
	{
		EventDispatcher<SceneLoaderFinishedTasksEvent>.Unsubscribe(m_sceneLoaderFinishedTasksEventCallback);

		m_isSubscribedToSceneLoaderTasks = false;

		EnablePause();
	}

	/// <summary>
	/// Performs the virtual logic for pausing the game.
	/// </summary>
	protected virtual void Pause()
	{
		// Captured before PushScreen changes the selection, so Unpause can restore it.
		m_selectedEventObjectBeforePause = EventSystem.current.currentSelectedGameObject;

		// Always reset the "last selected" button when we open the pause screen so pressing (A) will select the proper button
		m_firstScreenController.ResetLastSelected();

		if (DestroyableMonoBehaviourSingleton<HudController>.exists)
		{
			DestroyableMonoBehaviourSingleton<HudController>.instance.Pause();
		}

		PushScreen(m_firstScreenController);
		Singleton<PauseController>.instance.Pause(true);
		m_isPaused = true;

        if (AKPauseEvent != null)
        {
            AKPauseEvent.Post(gameObject);
        }
	}

	/// <summary>
	/// Performs the virtual logic for unpausing the game.
	/// </summary>
	protected virtual void Unpause()
	{
		if (!IsEmpty())
		{
			// Calls the base version because this class's PopAllScreens override would call
			// Unpause again.
			base.PopAllScreens();
		}
		
		Singleton<PauseController>.instance.Pause(false);
		m_isPaused = false;

		if (DestroyableMonoBehaviourSingleton<HudController>.exists)
		{
			DestroyableMonoBehaviourSingleton<HudController>.instance.Unpause();
		}

		// Restores whatever was selected when Pause ran, which may be null.
		EventSystem.current.SetSelectedGameObject(m_selectedEventObjectBeforePause);

		PlayUnpauseSFX();
	}

	protected virtual void PlayUnpauseSFX()
	{
        if (AKUnpauseEvent != null)
        {
            AKUnpauseEvent.Post(gameObject);
        }
    }

	/// <summary>
	/// Disables pausing. Should be called from an instance when the menu is enabled. If any instance of the
	/// pause menu disables this, the pause menu won't be available in any instance.
	/// </summary>
	public static void DisablePause()
	{
		// Each call must be balanced by EnablePause; pausing stays blocked until the count is back
		// to zero.
		m_pauseDisabledCount++;
	}

	/// <summary>
	/// Enables pausing. Should be called from an instance when the menu is enabled.
	/// </summary>
	public static void EnablePause()
	{
		// There is no lower bound: an extra call makes the count negative, and Update treats any
		// value at or below zero as enabled.
		m_pauseDisabledCount--;
	}

	/// <summary>
	/// Resets the Pause Disabled Counter. This is a static variable, so it will affect all instances of the Pause Menu.
	/// </summary>
	public static void ResetPauseDisabledCounter()
	{
		// Drops every outstanding DisablePause; EnablePause calls from those holders will then
		// take the count below zero.
		m_pauseDisabledCount = 0;
	}

	/// <summary>
	/// Looks at inputs to determine whether the menu should be paused/unpaused. Must return true to pause.
	/// </summary>
	public virtual bool CheckForPauseInput()
	{
		SystemManager systemManager = SystemManager.instance;
		Rewired.Player player = systemManager.GetInput(PlayerType.MainPlayer);
		bool isPausePressed = player.GetButtonDown(RewiredConsts.Action.Pause);

		if (isPausePressed)
		{
			return true;
		}
		
		// While a system UI is shown, this makes Update pause the game if pausing is allowed.
		if (systemManager.IsShowingSystemUI())
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Determines if pausing is allowed. Returns false if pausing is disabled. Used by the Update
	/// function.
	/// </summary>
	private bool IsPausingAllowed()
	{
		// Do not pause if the Hud Silhouette is visible.
		if (DestroyableMonoBehaviourSingleton<HudSilhouetteController>.exists && DestroyableMonoBehaviourSingleton<HudSilhouetteController>.instance.IsVisible)
		{
			return false;
		}

		// Do not pause if Time.timeScale is zero (bullet time for example).
		if (Mathf.Approximately(Time.timeScale, 0))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Determines if unpausing is allowed. Returns false if unpausing is disabled.
	/// </summary>
	private bool IsUnpausingAllowed()
	{
		// Do not unpause if last UI menu screen cannot currently be hidden (transition anim, VR menu, etc.)
		if (!IsEmpty() && !GetTopOfStack().CanHideScreen())
		{
			return false;
		}

		// Do not unpause if we are paused by the Hud Silhouette.
		if (DestroyableMonoBehaviourSingleton<HudSilhouetteController>.exists && DestroyableMonoBehaviourSingleton<HudSilhouetteController>.instance.IsVisible)
		{
			return false;
		}

		// Do not unpause if we are paused by a system UI (PS4 controller disconnected, PSN userlist etc.)
		if (SystemManager.instance.IsShowingSystemUI())
		{
			return false;
		}
		return true;
	}
}
