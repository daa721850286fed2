/*
 * Pause-menu screen for the controller preset and vibration settings of a single player slot.
 * ShowScreen loads the preset index and vibration flag from the profile. Left and right moves
 * cycle through the presets with wraparound, and each new preset is applied at once through
 * SystemManager and announced with ControllerMapperChangeEvent. The vibration toggle writes
 * straight to the profile and previews a rumble. On hide, a profile save starts only if the
 * vibration flag differs from the value recorded in ShowScreen.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PauseControlsScreenController : UiMenuScreenController, ICancelHandler
{
	private int mSelectedPreset;

	/// <summary>
	/// Static and never reassigned here, so every profile read and write, rumble call and
	/// PlayerType cast targets index 0.
	/// </summary>
	private static int mPlayerIndex = 0;

	private LocalisationGameUtility mControlsPresetGameUtility;

	public ControllerPresetData PresetData;

	public UITextController PresetText;

	public RumbleData RumbleOptionRumbleData;

	[SerializeField]
	private Toggle mVibrationToggle;

	/// <summary>
	/// Vibration value captured in ShowScreen; SaveIfSettingsChanged compares the profile against
	/// it to decide whether to save.
	/// </summary>
	private int mOriginalVibrationOn;

	protected override void Start()
	{
		base.Start();
		// This one utility resolves every preset's LocalisedTextIndex in ShowScreen and
		// UpdatePreset, so ShowScreen relies on Start having run first.
		mControlsPresetGameUtility = new LocalisationGameUtility(PresetData.Data[mSelectedPreset].PresetName.TextData);
	}

	public override void ShowScreen(bool isNavigationForward)
	{
		base.ShowScreen(isNavigationForward);
		Profile profile = MonoBehaviourSingleton<SystemManager>.instance.profile;
		// The stored index is used unchecked and must be a valid position in PresetData.Data.
		mSelectedPreset = profile.ControlPresets[mPlayerIndex];
		PresetText.Text = mControlsPresetGameUtility.GetText(PresetData.Data[mSelectedPreset].PresetName.LocalisedTextIndex);
		mOriginalVibrationOn = profile.GetVibrationOn(mPlayerIndex);
		// Any nonzero stored value counts as on.
		mVibrationToggle.isOn = ((mOriginalVibrationOn != 0) ? true : false);
	}

	public override void HideScreen(bool isNavigationForward)
	{
		SaveIfSettingsChanged();
		base.HideScreen(isNavigationForward);
	}

	public void OnCancel(BaseEventData eventData)
	{
		// Cancel is ignored while the canvas group is not interactable; otherwise every screen is
		// popped, not just this one.
		if (mCanvasGroup.interactable)
		{
			m_menuController.PopAllScreens();
		}
	}

	public void OnMove(BaseEventData eventData)
	{
		AxisEventData axisEventData = eventData as AxisEventData;
		int num = mSelectedPreset;
		switch (axisEventData.moveDir)
		{
		case MoveDirection.Left:
			// Wraps around: with 3 presets, Left from 0 gives 2 and Right from 2 gives 0. With a
			// single preset the index never changes, so nothing is applied.
			if (mSelectedPreset > 0)
			{
				mSelectedPreset--;
			}
			else
			{
				mSelectedPreset = PresetData.Data.Length - 1;
			}
			break;
		case MoveDirection.Right:
			if (mSelectedPreset < PresetData.Data.Length - 1)
			{
				mSelectedPreset++;
			}
			else
			{
				mSelectedPreset = 0;
			}
			break;
		}
		if (mSelectedPreset != num)
		{
			UpdatePreset();
			OnMenuScreenItemSelected();
		}
		// The move is consumed even when the index did not change, such as for Up or Down.
		eventData.Use();
	}

	private void UpdatePreset()
	{
		SystemManager singleton = MonoBehaviourSingleton<SystemManager>.instance;
		ControllerPresetInfo controllerPresetInfo = PresetData.Data[mSelectedPreset];
		// The chosen category is applied together with the currently active layout for this
		// player.
		singleton.SetControllerPreset(controllerPresetInfo.PresetCategory, singleton.GetActiveLayout(), (PlayerType)mPlayerIndex);
		EventDispatcher<ControllerMapperChangeEvent>.Dispatch();
		PresetText.Text = mControlsPresetGameUtility.GetText(controllerPresetInfo.PresetName.LocalisedTextIndex);
	}

	public void OnRumbleToggle()
	{
		Profile profile = MonoBehaviourSingleton<SystemManager>.instance.profile;
		if (profile != null && mVibrationToggle != null)
		{
			// Without a RumbleManager the rumble preview is skipped, but the profile is still
			// updated below.
			if (MonoBehaviourSingleton<RumbleManager>.exists)
			{
				RumbleManager instance = MonoBehaviourSingleton<RumbleManager>.instance;
				instance.SetRumbleEnabled(mPlayerIndex, mVibrationToggle.isOn);
				if (mVibrationToggle.isOn)
				{
					// The preview rumble plays only when vibration is switched on.
					instance.Rumble(mPlayerIndex, RumbleOptionRumbleData);
				}
			}
			profile.SetVibrationOn(mPlayerIndex, mVibrationToggle.isOn ? 1 : 0);
		}
	}

	private void SaveIfSettingsChanged()
	{
		SystemManager singleton = MonoBehaviourSingleton<SystemManager>.instance;
		// The Unity object truth test yields a null profile when SystemManager is missing or
		// destroyed.
		Profile profile = (singleton ? singleton.profile : null);
		if (profile != null && mOriginalVibrationOn != profile.GetVibrationOn(mPlayerIndex))
		{
			// The save coroutine runs on CoroutineHelper, so it does not depend on this screen's
			// GameObject staying active while it hides.
			MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(MonoBehaviourSingleton<SavegameManager>.instance.SaveProfile());
		}
	}
}
