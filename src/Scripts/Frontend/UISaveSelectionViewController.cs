/*
 * Runs the save slot selection screen. On show, it becomes the delegate of every slot, puts the
 * first selection on the profile's current slot, fills each preview and listens for message boxes
 * closing. Moving to a slot enables Update only when that slot holds a save; there, action 37
 * opens a delete confirmation and disables Update until the box closes. Submitting a different
 * slot stores it in the profile, saves the profile and pops the screen; submitting the same slot,
 * or cancelling, just pops. mSelectionComplete lets submit or cancel act only once per showing.
 */
using System.Collections;
using UnityEngine.Events;

public class UISaveSelectionViewController : UiMenuScreenController, IUIListSelectionDelegate
{
	public UISaveListItemController[] SaveSlots;

	public LocalisedTextObject DeleteConfirmMessage;

	public ObjectToggle SaveSlotLegends;

	private bool mSelectionComplete;

	private int mSaveSlotIndex;

	private int mCurrentSlotIndex;

	private LocalisationGameUtility mSaveScreenMessageUtility;

	public override void ShowScreen(bool isNavigationForward)
	{
		mSelectionComplete = false;
		for (int i = 0; i < SaveSlots.Length; i++)
		{
			UISaveListItemController uISaveListItemController = SaveSlots[i];
			uISaveListItemController.SelectDelegate = this;
		}
		mSaveSlotIndex = SystemManager.instance.profile.saveSlot;
		// The profile's save slot must be a valid index into SaveSlots.
		m_firstSelected = SaveSlots[mSaveSlotIndex].gameObject;
		if (mSaveScreenMessageUtility == null)
		{
			mSaveScreenMessageUtility = new LocalisationGameUtility(DeleteConfirmMessage.TextData);
		}
		base.ShowScreen(isNavigationForward);
		UpdateSaveSlotInformation();
		// mCurrentSlotIndex holds the last slot reported by OnSelectionChange, which is 0 before
		// any report.
		SaveSlotLegends.TurnObjectOn(MonoBehaviourSingleton<SavegameManager>.instance.CheckCachedSlot(mCurrentSlotIndex));
		EventDispatcher<MessageBoxHiddenEvent>.Subscribe(OnMessageBoxHidden);
	}

	public override void HideScreen(bool isNavigationForward)
	{
		base.HideScreen(isNavigationForward);
		EventDispatcher<MessageBoxHiddenEvent>.Unsubscribe(OnMessageBoxHidden);
	}

	private void Update()
	{
		if (IsShowing && !IsTransitioning)
		{
			PlayerType anyInput = PlayerType.AnyInput;
			Rewired.Player input = SystemManager.instance.GetInput(anyInput);
			if (input.GetButtonDown(37))
			{
				MessageBoxParams messageBoxParams = new MessageBoxParams();
				messageBoxParams.inputPlayer = anyInput;
				DestroyableMonoBehaviourSingleton<MessageBoxController>.instance.Show(mSaveScreenMessageUtility.GetText(DeleteConfirmMessage.LocalisedTextIndex, PlayerType.MainPlayer), OnDeleteSelected, null, messageBoxParams);
				// Stops Update from opening a second box while this one is up; OnMessageBoxHidden
				// turns it back on.
				base.enabled = false;
			}
		}
	}

	private void OnMessageBoxHidden(MessageBoxHiddenEvent ev)
	{
		base.enabled = true;
	}

	private IEnumerator DeleteAsync()
	{
		// Refreshes the previews only after the deletion has finished, so the emptied slot shows
		// blank.
		yield return MonoBehaviourSingleton<SavegameManager>.instance.DeleteSlot(mCurrentSlotIndex);
		UpdateSaveSlotInformation();
		SystemManager instance = SystemManager.instance;
		// Enables every input map except the in-game ones.
		instance.EnableAllInputMaps(enable: true);
		instance.EnableInGameInputMaps(enable: false);
	}

	private void OnDeleteSelected()
	{
		// All input is off while the slot is deleted, so no navigation or second delete can happen
		// in the meantime.
		SystemManager.instance.EnableAllInputMaps(enable: false);
		StartCoroutine(DeleteAsync());
	}

	public void OnSelectionChange(int itemIndex)
	{
		mCurrentSlotIndex = itemIndex;
		bool hasSavegame = MonoBehaviourSingleton<SavegameManager>.instance.CheckCachedSlot(mCurrentSlotIndex);
		SaveSlotLegends.TurnObjectOn(hasSavegame);
		// Update only runs on slots that hold a save, so delete is offered only for existing
		// saves.
		base.enabled = hasSavegame;
	}

	private IEnumerator SaveProfileAsync()
	{
		yield return MonoBehaviourSingleton<SavegameManager>.instance.SaveProfile();
		m_menuController.PopScreen(this);
	}

	public void OnSelectionSubmit(int itemIndex)
	{
		if (!mSelectionComplete)
		{
			mSelectionComplete = true;
			// Reselecting the current slot needs no profile save.
			if (mSaveSlotIndex == mCurrentSlotIndex)
			{
				StartCoroutine(CloseAsync());
			}
			else
			{
				mSaveSlotIndex = mCurrentSlotIndex;
				// The profile is changed before the save starts, so the saved profile records the
				// new slot.
				SystemManager.instance.profile.saveSlot = mSaveSlotIndex;
				StartCoroutine(SaveProfileAsync());
			}
		}
	}

	public void OnSelectionCancel()
	{
		if (!mSelectionComplete)
		{
			mSelectionComplete = true;
			StartCoroutine(CloseAsync());
		}
	}

	private IEnumerator CloseAsync()
	{
		// The pop waits one frame.
		yield return null;
		m_menuController.PopScreen(this);
	}

	private void UpdateSaveSlotInformation()
	{
		SavegameManager instance = MonoBehaviourSingleton<SavegameManager>.instance;
		Profile profile = SystemManager.instance.profile;
		for (int i = 0; i < SaveSlots.Length; i++)
		{
			// Empty slots get a null preview, which blanks that row's texts and hides its content.
			Profile.SavegamePreview savegamePreview = (instance.CheckCachedSlot(i) ? profile.savegamePreview[i] : null);
			SaveSlots[i].SetItem(i, savegamePreview);
		}
	}
}
