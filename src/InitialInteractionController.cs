/*
 * Start screen that refreshes its contents each time it is shown or a ProfileLoadedEvent arrives.
 * The refresh covers the legend, the start or continue text, a preview of the profile's current
 * save slot, and a medal shown for either of two boss achievements. Hiding the screen hides the
 * legend again, and the base class drives user discovery.
 */
using UnityEngine;

public class InitialInteractionController : InitialInteractionControllerBase
{	
	public GameObject StartScreenLegend;
	public ObjectToggle LegendTextToggle;
	public ObjectToggle StartTextToggle;
	public UISavegamePreviewViewController SavegamePreviewViewController;

	public GameObject ShinyMedal;

	protected override void Awake()
	{
		base.Awake();
		
		EventDispatcher<ProfileLoadedEvent>.Subscribe(OnProfileLoadedEvent);
	}

	protected override void OnDestroy()
	{
		EventDispatcher<ProfileLoadedEvent>.Unsubscribe(OnProfileLoadedEvent);

		base.OnDestroy();
	}
	
	public override void ShowScreen(bool isNavigationForward)
	{
		base.ShowScreen(isNavigationForward);

		UpdateContent();
	}
	
	public override void HideScreen(bool isNavigationForward)
	{
		base.HideScreen(isNavigationForward);

		StartScreenLegend.SetActive(false);
	}

	private void UpdateContent()
	{
        SavegameManager savegameManager = MonoBehaviourSingleton<SavegameManager>.instance;
		bool saveDataExists = savegameManager.CheckCachedSlots();

		UpdateLegend(saveDataExists);	

		Profile profile = SystemManager.instance.profile;
		// Continue applies only when the profile's own save slot is cached. Otherwise the preview
		// is cleared and hidden even if other slots hold data, while the legend still reflects any
		// cached slot.
		bool isContinue = savegameManager.CheckCachedSlot(profile.saveSlot);

		StartTextToggle.TurnObjectOn(isContinue);
		if(isContinue)
		{
			Profile.SavegamePreview savegamePreview = profile.savegamePreview[profile.saveSlot];
			SavegamePreviewViewController.SetSavegamePreview(savegamePreview);
			SavegamePreviewViewController.Show(true);
		}
		else
		{			
			SavegamePreviewViewController.SetSavegamePreview(null);
			SavegamePreviewViewController.Hide(true);
		}

		ShinyMedal.SetActive(profile.DidBeatBossLevelOnFirstAttempt || profile.DidBeatBossLevelWithZeroBees);
	}

	private void UpdateLegend(bool saveDataExists)
	{
		StartScreenLegend.SetActive(true);
		// The legend is always activated here, and only its text toggles on whether any slot is
		// cached.
		LegendTextToggle.TurnObjectOn(saveDataExists);
	}

	void OnProfileLoadedEvent(ProfileLoadedEvent ev)
	{
		UpdateContent();
	}
}
