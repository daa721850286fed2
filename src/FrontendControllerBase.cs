/*
 * Abstract front-end menu controller that, on Start, logs in the main user and caches save slot
 * state. When there is neither a profile nor any cached slot, it imports demo save data. It then
 * shows the first screen with in-game input maps disabled. Subclasses hook in through
 * RefreshSavegameState, which runs once save data is settled. Popping the first screen moves on to
 * the main menu screen, while emptying the stack by any other pop re-enables in-game input maps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class FrontendControllerBase : UiMenuController 
{
#region Member Fields
	public UiMenuScreenController MainMenuScreenController;

	public bool ShowImmediately = true;
#endregion
	protected override void Awake()
	{
		base.Awake();
		
		EventDispatcher<ShowInitialInteractionScreenEvent>.Subscribe(OnShowInitialInteractionScreenEvent);
	}

	protected virtual void OnDestroy()
	{
		EventDispatcher<ShowInitialInteractionScreenEvent>.Unsubscribe(OnShowInitialInteractionScreenEvent);
	}
    
	private IEnumerator Start()
	{
		// All input maps stay off during login and save loading, and ShowInitialInteractionScreen
		// turns them back on.
		SystemManager.instance.EnableAllInputMaps(false);
		
		SavegameManager savegameManager = MonoBehaviourSingleton<SavegameManager>.instance;
		UserEngagement userEngagement = SystemManager.userEngagement;
		
		yield return userEngagement.LoginMainUser();
		yield return savegameManager.CacheSaveSlotsState();

		bool doesProfileExist = false;
		yield return savegameManager.CheckProfile(delegate(bool _result){
			doesProfileExist = _result;
		});

		if (!doesProfileExist && !savegameManager.CheckCachedSlots())
		{
			bool foundDemoSaveData = false;
			yield return savegameManager.ImportDemoSaveData(delegate(bool _result){
				foundDemoSaveData = _result;
			});

			// Slots are cached again only after a successful import, so that CheckCachedSlots sees
			// the imported data.
			if (foundDemoSaveData)
			{
				yield return savegameManager.CacheSaveSlotsState();
			}
		}

		RefreshSavegameState();
		
		// Waits one extra frame while a scene is still loading, then waits for the end of the
		// frame before showing anything.
		if (MonoBehaviourSingleton<SceneLoader>.instance.IsLoadingScene)
		{
			yield return null;
		}

		yield return Yielders.EndOfFrame;

		if (ShowImmediately)
		{
			ShowInitialInteractionScreen();
		}
	}

	public override void PopScreen(UiMenuScreenControllerBase screenController, bool showImmediately)
	{
		base.PopScreen(screenController, showImmediately);

		// initial screen closes when going forward
		if (screenController == m_firstScreenController && MainMenuScreenController)
		{
			PushScreen(MainMenuScreenController, false);
		}
		else if(IsEmpty())
		{
			SystemManager.instance.EnableInGameInputMaps(true, false);
		}
	}

	public void ShowInitialInteractionScreen()
	{
		// Order matters here: enabling all maps and then disabling the in-game maps leaves only
		// the non-game maps active while the first screen is up.
		SystemManager.instance.EnableAllInputMaps(true);

		SystemManager.instance.EnableInGameInputMaps(false, false);
        PushScreen(m_firstScreenController, true);
	}

	void OnShowInitialInteractionScreenEvent(ShowInitialInteractionScreenEvent ev)
	{
		ShowInitialInteractionScreen();
	}
        
	public virtual void RefreshSavegameState()
	{		
	}
}
