/*
 * Runs the tonic loadout menu: a tonic list, the equip slots, a description panel, input legends
 * and a quill multiplier readout. List and slot controllers call back into this class, and every
 * selection goes through OnTonicSelected, which refreshes all panels together. Submitting a list
 * tonic either buys it through a confirmation box or moves focus to the slots. Submitting a slot
 * then equips the list's current tonic there through TonicManager. The loadout equipped when the
 * menu opens is copied into mTonicsOnMenuOpen, so that closing can compare against it, keep the
 * changes or revert them. In 2D scenes a changed loadout also has its tonics reactivated before
 * the view hides.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class UITonicMenuContainer : UIViewController, IUITonicSelectionDelegate, IUITonicSlotDelegate, IUICanvasSortOrderOverride
{

    public UITonicListController TonicListController;
	public UITonicSlotController TonicSlotController;
	public TonicDescriptionController TonicDescriptionController;
	public GameObject[] Legends;
	public UITextController QuillMultiplier;

	public TextData TonicText;
	public LocalisedTextObject PurchasedMessage;
	public LocalisedTextObject PurchaseConfirmMessage;
	public LocalisedTextObject PurchaseFailMessage;
	public LocalisedTextObject QuillResetMessage;
	public UIImageController Background;
    public UIImageController FullBackground;
    public UITonicIncompatibilityView TonicIncompatibilityView;

	public Color PositiveMultiplierColor;
	public Color NegativeMultiplierColor;

	public AK.Wwise.Event AKContainerOpen;
	public AK.Wwise.Event AKContainerClose;
	public AK.Wwise.Event AKTonicPurchase;
	public AK.Wwise.Event AKTonicEquip;
	public AK.Wwise.Event AKTonicUnequip;
	public AK.Wwise.Event AKTonicIncompatible;
	public AK.Wwise.Event AKTonicFocusUp;
	public AK.Wwise.Event AKTonicFocusDown;

	public Tonic InitialTonic;

	/// <summary>
	/// Looks up tonic names from TonicText; created in Start, so selection callbacks before Start
	/// would find it null.
	/// </summary>
	LocalisationGameUtility mTonicConversationGameUtility;
	/// <summary>
	/// Looks up the purchase, failure and quill-reset message formats from the TextData of
	/// PurchasedMessage.
	/// </summary>
	LocalisationGameUtility mTonicMessageGameUtility;
    /// <summary>
    /// Tonic waiting on the purchase confirmation box; OnTonicPurchaseSelected reads it when the
    /// player confirms.
    /// </summary>
    Tonic mPurchaseTonic;
	/// <summary>
	/// Reused buffer for GetQuillMultiplier, cleared on each call.
	/// </summary>
	List<Tonic> mMultiplierTonics;
    List<Tonic> mIncompatibleTonics;
    /// <summary>
    /// One entry per equippable slot; filled by UpdateTonicImcompatibilityList and passed to the
    /// incompatibility popup.
    /// </summary>
    string[] mIncompatibleTonicNames;
	/// <summary>
	/// True when the last selection came from a slot rather than the list; UpdateLegend reads it to
	/// choose the legend.
	/// </summary>
	Tonic mSelectedTonic;
	bool mSelectedObjectIsSlot;
    /// <summary>
    /// Unscaled countdown before the incompatibility popup appears; Update runs it only while the
    /// component is enabled.
    /// </summary>
    float mIncompatibleViewTimer;
	bool mIsScene2D;
    /// <summary>
    /// Equipped tonics copied when the menu is shown; used to detect a changed loadout and to
    /// restore it when the player declines the quill reset.
    /// </summary>
    Tonic[] mTonicsOnMenuOpen;
    bool mIsTutorial;
    /// <summary>
    /// Gates both submit handlers: true outside the tutorial; in the tutorial each step turns it
    /// off until TonicTutorialEnableSubmitEvent turns it back on.
    /// </summary>
    bool mIsTutorialSubmitEnabled;
    /// <summary>
    /// Set when an outside request asked the menu to close; the checkout path then dispatches
    /// AcceptTonicMenuContainerCloseEvent once the close actually goes ahead.
    /// </summary>
    bool mPauseCancel;
    /// <summary>
    /// Set when the list's notification count changes; Hide then saves the slot and clears it.
    /// </summary>
    bool mIsDirty;
    /// <summary>
    /// Copied from enableBackground, so open and close sounds only play when the menu was opened
    /// with its background.
    /// </summary>
    bool mPlayOpenSFX;

    IUITonicMenuNotificationDelegate mTonicMenuContainerDelegate;

    Canvas mTonicMenuCanvas;
    UICanvasSortOrderOverride mTonicMenuCanvasOverride;

    /// <summary>
    /// Values are used as indices into Legends, so the Legends array must follow this order (Select
    /// at 0 through Remove at 5).
    /// </summary>
    private enum LegendText
	{
		Select,
		Buy,
		Equip,
		Move,
		RemoveChange,
		Remove
	}

    #region Unity Behaviour
    /// <summary>
    /// Registers for the open, close, tutorial, notification and close-request events and makes
    /// this object the selection delegate of both controllers. Every subscription is undone in
    /// OnDestroy.
    /// </summary>
    protected override void Awake()
	{
        base.Awake();

        EventDispatcher<OpenTonicMenuContainerEvent>.Subscribe(OnOpenTonicMenuContainerEvent);
		EventDispatcher<CloseTonicMenuContainerEvent>.Subscribe(OnCloseTonicMenuContainerEvent);
        EventDispatcher<TonicTutorialEnableSubmitEvent>.Subscribe(OnTonicTutorialEnableSubmitEvent);
        EventDispatcher<GetTonicMenuNotificationEvent>.Subscribe(OnGetTonicMenuNotificationEvent);

        EventDispatcher<AskTonicMenuContainerToCloseEvent>.Subscribe(OnAskTonicMenuContainerToCloseEvent);
        EventDispatcher<InitTonicNotificationDelegateEvent>.Subscribe(OnInitTonicNotificationDelegateEvent);

        TonicListController.TonicSelectionDelegate = this;
        TonicSlotController.TonicSelectionDelegate = this;

        mTonicMenuCanvas = this.GetComponentWithAssert<Canvas>();
        mTonicMenuCanvasOverride = this.GetComponentWithAssert<UICanvasSortOrderOverride>();
    }

    protected override void Start()
    {
        base.Start();

        // Every per-slot buffer is sized to TonicManager.NumberOfEquippableTonics, which must
        // match the length of TonicManager.EquipTonics that ShowMenu copies by index.
        mMultiplierTonics = new List<Tonic>(TonicManager.NumberOfEquippableTonics);
		mTonicConversationGameUtility = new LocalisationGameUtility(TonicText);
		mTonicMessageGameUtility = new LocalisationGameUtility(PurchasedMessage.TextData);
        mIncompatibleTonics = new List<Tonic>();
        mIncompatibleTonicNames = new string[TonicManager.NumberOfEquippableTonics];
        mTonicsOnMenuOpen = new Tonic[TonicManager.NumberOfEquippableTonics];

        // Keeps Update from running until a selection with incompatible equipped tonics starts the
        // popup timer.
        this.enabled = false;
    }

    private void OnInitTonicNotificationDelegateEvent(InitTonicNotificationDelegateEvent ev)
    {
        mTonicMenuContainerDelegate = ev.TonicMenuNotificationDelegate;
    }

    /// <summary>
    /// Only runs while enabled, which UpdateTonicImcompatibilityList turns on when the selected
    /// tonic conflicts with equipped ones. Once the delay reaches zero it shows the popup once and
    /// disables itself again.
    /// </summary>
    private void Update()
    {
        MoveMath.UnscaledCountdownToZero(ref mIncompatibleViewTimer);
        if (mIncompatibleViewTimer <= 0f)
        {
            TonicIncompatibilityView.Show();
            TonicIncompatibilityView.UpdateTonicImcompatibilityNames(mIncompatibleTonicNames);
            UITonicListItemController item = TonicListController.GetListItemOfTonic(mSelectedTonic);
            // Puts the popup on the side facing the list centre: an item right of
            // ListCenterTransform uses its left anchor, otherwise its right one.
            TonicIncompatibilityView
                .SetViewPosition(item.transform.position.x > TonicListController.ListCenterTransform.position.x ? item.MessageBoxPositionLeft.position : item.MessageBoxPositionRight.position);
            this.enabled = false;
        }
    }

    private void OnDestroy()
    {
        EventDispatcher<OpenTonicMenuContainerEvent>.Unsubscribe(OnOpenTonicMenuContainerEvent);
        EventDispatcher<CloseTonicMenuContainerEvent>.Unsubscribe(OnCloseTonicMenuContainerEvent);
        EventDispatcher<TonicTutorialEnableSubmitEvent>.Unsubscribe(OnTonicTutorialEnableSubmitEvent);
        EventDispatcher<GetTonicMenuNotificationEvent>.Unsubscribe(OnGetTonicMenuNotificationEvent);

        EventDispatcher<AskTonicMenuContainerToCloseEvent>.Unsubscribe(OnAskTonicMenuContainerToCloseEvent);
        EventDispatcher<InitTonicNotificationDelegateEvent>.Unsubscribe(OnInitTonicNotificationDelegateEvent);

        // These two handlers are subscribed only while a quill-reset box is pending or the menu is
        // shown, so they are also dropped here in case the object dies in between.
        EventDispatcher<MessageBoxHiddenEvent>.Unsubscribe(OnMessageBoxHiddenEvent);
        EventDispatcher<GameStatUpdatedEvent>.Unsubscribe(OnGameStatUpdatedEvent);
    }
    #endregion


    /// <summary>
    /// enableBackground drives both the dimmed background and the open/close sounds; the
    /// full-screen background is shown only in the tutorial.
    /// </summary>
    public void EnableTonicMenu(bool enableBackground)
    {
        TonicListController.gameObject.SetActive(true);
        TonicSlotController.gameObject.SetActive(true);
        TonicDescriptionController.gameObject.SetActive(true);
        Background.Visible = enableBackground;
        FullBackground.Visible = mIsTutorial;
        mPlayOpenSFX = enableBackground;

        ShowMenu();
    }

    /// <summary>
    /// mIsTutorial must already be set, since it decides the purchase reset, tutorial mode and
    /// later culling.
    /// </summary>
    public void ShowMenu()
	{
        if (mIsTutorial)
        {
            // Puts the tutorial tonic back to unpurchased so the purchase step can be done again.
            SetInitialTonicAsNotPurchased();
        }

        Show();

        mIsScene2D = DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D;
        // The list is filtered for the current scene type before it is shown; mIsScene2D also
        // decides later how cancelling closes the menu.
        TonicListController.FilterTonicList(mIsScene2D);
        TonicListController.Show();
        TonicSlotController.Show();
        SetTutorialMode();

        //Keep track of initial tonics equiped incase of cancelation
        for (int i = 0; i < mTonicsOnMenuOpen.Length; i++)
        {
            // Copied slot by slot, so later changes to TonicManager.EquipTonics do not alter the
            // snapshot.
            mTonicsOnMenuOpen[i] = DestroyableMonoBehaviourSingleton<TonicManager>.instance.EquipTonics[i]; 
        }

        if (mPlayOpenSFX)
        {
            AKContainerOpen.Post(gameObject);
        }

        // Stops any pending incompatibility countdown left from an earlier session.
        this.enabled = false;
        // Paired with the unsubscribe in Hide, so slot-unlock updates only refresh the menu while
        // it is open.
        EventDispatcher<GameStatUpdatedEvent>.Subscribe(OnGameStatUpdatedEvent);
    }

    public void OnTonicListSelected(Tonic tonic)
	{
		mSelectedObjectIsSlot = false;
		OnTonicSelected(tonic);
	}

    /// <summary>
    /// Forwards the list's notification count to the delegate set by
    /// InitTonicNotificationDelegateEvent, and marks the save as needed on close.
    /// </summary>
    public void OnTonicListNotificationChange(int mNotificationCount)
    {
        mTonicMenuContainerDelegate.OnTonicContainerNotificationChange(mNotificationCount);
        mIsDirty = true;
    }

	public void OnTonicSlotSelected(Tonic tonic)
	{
		mSelectedObjectIsSlot = true;
		OnTonicSelected(tonic);
	}

	/// <summary>
	/// Central refresh used by every selection, purchase, removal and revert. The extra slot is
	/// settled first, so the description, list, slots, legend and multiplier all see the final
	/// loadout. mSelectedTonic is stored before the multiplier is recomputed.
	/// </summary>
	private void OnTonicSelected(Tonic tonic)
	{
		UpdateExtraTonic();
		TonicDescriptionController.UpdateDesciption(tonic);
        UpdateTonicImcompatibilityList(tonic);
        TonicListController.UpdateAllTonicListInfo(tonic);
		TonicSlotController.UpdateAllTonicSlotInfo();
		UpdateLegend(tonic);
		mSelectedTonic = tonic;
		SetMultiplierStyle();
	}

	/// <summary>
	/// Does nothing for locked tonics or when SavegameManager is absent. Otherwise there are three
	/// cases: an unbought tonic opens a purchase box, an owned and compatible tonic moves focus to
	/// the slots, and an incompatible one only plays a sound.
	/// </summary>
	public void OnTonicListSubmit(Tonic tonic)
	{
        if (!mIsTutorialSubmitEnabled)
        {
            return;
        }

        TonicManager manager = DestroyableMonoBehaviourSingleton<TonicManager>.instance;

        if (manager.IsTonicUnlocked(tonic) && MonoBehaviourSingleton<SavegameManager>.exists)
        {
            
            if (!manager.IsTonicPurchased(tonic))
            {
                mPurchaseTonic = tonic;

                // The quill total is compared with UnlockPrice, e.g. 120 quills against a price of
                // 100 offers the purchase, while 80 only shows the OK-only failure box.
                if (MonoBehaviourSingleton<SavegameManager>.instance.GetAllQuillCount() >= tonic.UnlockPrice)
                {
                    DestroyableMonoBehaviourSingleton<MessageBoxController>.instance.Show(string.Format(mTonicMessageGameUtility.GetText(PurchaseConfirmMessage.LocalisedTextIndex), this.mTonicConversationGameUtility.GetText(mPurchaseTonic.NameIndex), mPurchaseTonic.UnlockPrice), OnTonicPurchaseSelected);
                }
                else
                {
                    MessageBoxParams messageBoxParams = new MessageBoxParams();
                    messageBoxParams.neutralAnswer = MessageAnswer.Ok;
                    messageBoxParams.positiveAnswer = MessageAnswer.NotShown;
                    messageBoxParams.negativeAnswer = MessageAnswer.NotShown;
                    DestroyableMonoBehaviourSingleton<MessageBoxController>.instance.Show(string.Format(mTonicMessageGameUtility.GetText(PurchaseFailMessage.LocalisedTextIndex), this.mTonicConversationGameUtility.GetText(mPurchaseTonic.NameIndex)), null, null, messageBoxParams);

                }
            }
            else if (manager.CheckTonicCombinationIsValidWithEquipped(tonic))
            {
                TonicListController.SetInteractable(false);
                SetSlotsInteractable(true);
                AKTonicFocusUp.Post(gameObject);

                if (mIsTutorial)
                {
                    // The tutorial advances one step per submit and then blocks further submits
                    // until it re-enables them.
                    EventDispatcher<TonicTutorialListSelect>.Dispatch();
                    mIsTutorialSubmitEnabled = false;
                }
            }
            else
            {
                AKTonicIncompatible.Post(gameObject);
            }
        }

       
    }

	/// <summary>
	/// Moves the list's highlighted tonic into the focused slot. If that tonic is already in
	/// another slot it is unequipped first, so it never sits in two slots. The slot's own tonic is
	/// then unequipped, so the slot is empty before EquipTonic fills it. Focus then returns to the
	/// list.
	/// </summary>
	public void OnTonicSlotSubmit(Tonic tonic)
	{
        if (!mIsTutorialSubmitEnabled)
        {
            return;
        }

        Tonic currentListTonic = TonicListController.GetCurrentTonicFromlist();
		if (DestroyableMonoBehaviourSingleton<TonicManager>.instance.IsTonicEquipped(currentListTonic))
		{
			RemoveTonic(currentListTonic);
		}

		RemoveTonic(tonic);

		TonicSlotController.UpdateSlotTonicValues(currentListTonic, TonicSlotController.CurrentTonicSlot);
		UpdateEquip(true, TonicSlotController.CurrentTonicSlot, currentListTonic);

        TonicListController.SetInteractable(true);
		SetSlotsInteractable(false);

        if (mIsTutorial)
        {
            EventDispatcher<TonicTutorialSlotSelect>.Dispatch();
            mIsTutorialSubmitEnabled = false;
        }
	}


	void SetSlotsInteractable(bool enable)
	{
		TonicSlotController.SetInteractable(enable);	
	}

	/// <summary>
	/// Callback of the purchase confirmation box: buys mPurchaseTonic, then refreshes the menu and
	/// the HUD quill counter so the new state and spent quills show.
	/// </summary>
	public void OnTonicPurchaseSelected()
	{
		DestroyableMonoBehaviourSingleton<TonicManager>.instance.PurchaseTonic(mPurchaseTonic);
		OnTonicSelected(mPurchaseTonic);
		DestroyableMonoBehaviourSingleton<HudController>.instance.UpdateQuillCounter(true);
		AKTonicPurchase.Post(gameObject);

        if (mIsTutorial)
        {
            EventDispatcher<TonicTutorialPurchase>.Dispatch();
            mIsTutorialSubmitEnabled = false;
        }
	}

	/// <summary>
	/// Counts each distinct unlocked tonic in the slots once. For example, slots holding A, A and
	/// null give a list of just A for TonicManager.CalculateQuillMultiplier.
	/// </summary>
	private float GetQuillMultiplier()
	{
		TonicManager manager = DestroyableMonoBehaviourSingleton<TonicManager>.instance;
		mMultiplierTonics.Clear();
		for (int i = 0; i < TonicSlotController.Slots.Length; i++)
		{
			Tonic tonic = TonicSlotController.GetTonicOfTonicSlotIndex(i);
			if (tonic != null && manager.IsTonicUnlocked(tonic))
			{
				if (!mMultiplierTonics.Contains(tonic))
				{
					mMultiplierTonics.Add(tonic);
				}
			}
		}
		return TonicManager.CalculateQuillMultiplier(mMultiplierTonics);
	}

	/// <summary>
	/// Ignores null tonics and tonics that TonicManager reports in no slot (index -1). Otherwise it
	/// unequips the tonic, clears the slot view and refreshes the whole menu.
	/// </summary>
	private void RemoveTonic(Tonic tonic)
	{
		if (tonic == null)
		{
			return;
		}

		int slotIndex = DestroyableMonoBehaviourSingleton<TonicManager>.instance.GetTonicSlotIndex(tonic);

		if(slotIndex == -1)
		{
			return;
		}

		UpdateEquip(false, slotIndex, tonic);
		TonicSlotController.UpdateSlotTonicValues(null, slotIndex);
		OnTonicSelected(tonic);
	}

	/// <summary>
	/// Tonics flagged ActivateImmediately take effect as soon as they are equipped and are switched
	/// off before being unequipped. Other tonics are handled by the reactivation in
	/// HideAfterTonicsActivatedCoroutine.
	/// </summary>
	private void UpdateEquip(bool equip, int slotIndex, Tonic tonic)
	{
		if (tonic == null)
		{
			return;
		}

		TonicManager manager = DestroyableMonoBehaviourSingleton<TonicManager>.instance;

		if (equip)
		{
			manager.EquipTonic(tonic, slotIndex);
			if (tonic.ActivateImmediately)
			{
				manager.ActivateTonic(tonic);
			}
			AKTonicEquip.Post(gameObject);
		}
		else
		{
			if (tonic != null && tonic.ActivateImmediately)
			{
				manager.DeactivateTonic(tonic);
			}

			manager.UnequipTonic(slotIndex);
		}
	}

	/// <summary>
	/// From the list: a tonic that is unlocked and compatible shows Buy when unbought, or Equip
	/// when a slot is free. If it is already equipped it shows Remove instead. Locked or
	/// incompatible tonics stay on Select. Any slot selection shows RemoveChange, and a null tonic
	/// shows Equip.
	/// </summary>
	public void UpdateLegend(Tonic tonic)
	{
		LegendText text = LegendText.Select;

		TonicManager manager = DestroyableMonoBehaviourSingleton<TonicManager>.instance;
        if (tonic != null)
		{
			if (mSelectedObjectIsSlot == false)
			{
				if (manager.IsTonicUnlocked(tonic) && manager.CheckTonicCombinationIsValidWithEquipped(tonic))
				{
					if (!manager.IsTonicPurchased(tonic))
					{
						text = LegendText.Buy;
					}
					else if (TonicSlotController.GetFirstAvailableSlot() != -1)
					{

						text = LegendText.Equip;
					}

					if (manager.IsTonicEquipped(tonic))
					{
						text = LegendText.Remove;
					}
				}
			}
			else
			{
				text = LegendText.RemoveChange;
			}
		}
		else
		{
			text = LegendText.Equip;
		}

		for (int i = 0; i < Legends.Length; i++)
		{
			Legends[i].SetActive(false);
		}
		// All legends are hidden first so exactly one can show; in the tutorial none do.
		Legends[(int)text].SetActive(!mIsTutorial);
	}

	public void OnTonicListCancel()
	{
        if (mIsTutorial)
        {
            return;
        }

        // In 2D scenes backing out goes through checkout, which may ask about quills and reapply
        // tonics. Otherwise the menu simply closes and announces the cancel.
        if (mIsScene2D)
		{
            TonicCheckout();
		}
        else
        {
            OnCancel(false);
            EventDispatcher<CancelTonicMenuContainerEvent>.Dispatch();
        }
	}

	public void OnTonicSlotCancel()
	{
        if (mIsTutorial)
        {
            return;
        }

        // Returns focus from the slots to the list without changing the loadout.
        TonicListController.SetInteractable(true);
		SetSlotsInteractable(false);
		AKTonicFocusDown.Post(gameObject);
	}

    public void OnTonicSlotRemove(Tonic tonic)
    {
    }

    public void OnTonicListRemove(Tonic tonic)
	{
        if (mIsTutorial)
        {
            return;
        }

        if (DestroyableMonoBehaviourSingleton<TonicManager>.instance.IsTonicEquipped(tonic))
		{
			AKTonicUnequip.Post(gameObject);
		}
		RemoveTonic(tonic);
	}

    /// <summary>
    /// An unchanged loadout closes without touching tonics. A changed one costs the quills
    /// collected so far: if there are any, the player must confirm first. With none, the menu
    /// closes straight away and reapplies the tonics.
    /// </summary>
    public void TonicCheckout()
    {
        if (AreEquippedTonicsSameAsTonicsOnOpen())
        {
            if (mPauseCancel)
            {
                EventDispatcher<AcceptTonicMenuContainerCloseEvent>.Dispatch();
                mPauseCancel = false;
            }

            OnCancel(false);
            return;
        }

     
        // Example: with 5 quills collected, the reset message is formatted with 5 and offers
        // OnCancelSelected or OnCancelDeclined.
        if (DestroyableMonoBehaviourSingleton<PickupManager>.instance.GetAmountCollected(PickupType.Quill) > 0)
        {
            DestroyableMonoBehaviourSingleton<MessageBoxController>.instance.Show(string.Format(mTonicMessageGameUtility.GetText(QuillResetMessage.LocalisedTextIndex), DestroyableMonoBehaviourSingleton<PickupManager>.instance.GetAmountCollected(PickupType.Quill)), OnCancelSelected, OnCancelDeclined);
        }
        else
        {
            if (mPauseCancel)
            {
                EventDispatcher<AcceptTonicMenuContainerCloseEvent>.Dispatch();
                mPauseCancel = false;
            }

            OnCancel(true);
        }
    }

	/// <summary>
	/// Outside 2D scenes it just hides. In 2D scenes it first announces the cancel, then hides
	/// either at once or after the tonics have been reapplied.
	/// </summary>
	public void OnCancel(bool refreshActiveTonics)
	{
		if (mIsScene2D)
		{
			EventDispatcher<CancelTonicMenuContainerEvent>.Dispatch();
            if (refreshActiveTonics)
            {
                MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(HideAfterTonicsActivatedCoroutine());
            }
            else
            {
                Hide(true);
            }
        }
        else
        {
            Hide(true);
        }
	}

    /// <summary>
    /// Input stays off through the whole sequence: tonics are deactivated and then the equipped set
    /// is activated, waiting a frame at a time for each phase. Input returns only once the view is
    /// no longer visible. The coroutine runs on the CoroutineHelper singleton rather than on this
    /// component.
    /// </summary>
    IEnumerator HideAfterTonicsActivatedCoroutine()
    {
        SystemManager.instance.EnableAllInputMaps(false);
        DestroyableMonoBehaviourSingleton<TonicManager>.instance.DeactivateAllTonics();

        while (DestroyableMonoBehaviourSingleton<TonicManager>.instance.TonicsAreDeactivating())
        {
            yield return null;
        }

        DestroyableMonoBehaviourSingleton<TonicManager>.instance.ActivateAllEquippedTonic();

        while (DestroyableMonoBehaviourSingleton<TonicManager>.instance.TonicsAreActivating())
        {
            yield return null;
        }

        Hide(true);

        while (IsVisible)
        {
            yield return null;
        }

        SystemManager.instance.EnableAllInputMaps(true);
    }

	public override void Hide(bool immediate = false)
    {
        // Undoes the culling override set in OnUIViewShown for the tutorial.
        if (mIsTutorial)
        {
            DestroyableMonoBehaviourSingleton<CameraManager>.instance.ClearCullingMaskOverride();
        }

        base.Hide(immediate);

		if (mPlayOpenSFX)
        {
			AKContainerClose.Post(gameObject);
		}

        if (mIsDirty)
        {
            // The save runs as a coroutine on CoroutineHelper; mIsDirty is cleared right after
            // starting it.
            MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(MonoBehaviourSingleton<SavegameManager>.instance.SaveSlot());
            mIsDirty = false;
        }

        EventDispatcher<GameStatUpdatedEvent>.Unsubscribe(OnGameStatUpdatedEvent);
	}

    /// <summary>
    /// The quill reset and close are deferred until the message box reports it has hidden, handled
    /// in OnMessageBoxHiddenEvent.
    /// </summary>
    public void OnCancelSelected()
    {        
        EventDispatcher<MessageBoxHiddenEvent>.Subscribe(OnMessageBoxHiddenEvent);
    }

    /// <summary>
    /// Restores the loadout from the snapshot slot by slot: each current tonic is removed, then the
    /// snapshot tonic is written and equipped. A pending outside close request is dropped without
    /// being accepted.
    /// </summary>
    public void OnCancelDeclined()
    {
        TonicManager manager = DestroyableMonoBehaviourSingleton<TonicManager>.instance;
        for (int i = 0; i < manager.EquipTonics.Length; i++)
        {
            RemoveTonic(manager.EquipTonics[i]);
            Tonic activeTonic = mTonicsOnMenuOpen[i];
            TonicSlotController.UpdateSlotTonicValues(activeTonic, i);
            UpdateEquip(true, i, activeTonic);
        }

        OnTonicSelected(mSelectedTonic);
        mPauseCancel = false;
    }

    /// <summary>
    /// If the menu is closed the request is accepted at once; otherwise the checkout path decides
    /// whether and when to accept it.
    /// </summary>
    private void OnAskTonicMenuContainerToCloseEvent(AskTonicMenuContainerToCloseEvent ev)
    {
        if (IsVisible)
        {
            mPauseCancel = true;
            TonicCheckout();
        }
        else
        {
            EventDispatcher<AcceptTonicMenuContainerCloseEvent>.Dispatch();
        }
    }

    void OnMessageBoxHiddenEvent(MessageBoxHiddenEvent ev)
    {
        EventDispatcher<MessageBoxHiddenEvent>.Unsubscribe(OnMessageBoxHiddenEvent);

        // The quill count and HUD are reset before closing, as the confirmed message announced.
        DestroyableMonoBehaviourSingleton<PickupManager>.instance.ResetAmountCollected(PickupType.Quill);
        DestroyableMonoBehaviourSingleton<HudController>.instance.ResetQuillie();

        if (mPauseCancel)
        {
            EventDispatcher<AcceptTonicMenuContainerCloseEvent>.Dispatch();
        }

        mPauseCancel = false;
        OnCancel(true);
    }

    /// <summary>
    /// Compares the two loadouts regardless of slot order: the number of filled slots must match,
    /// and each snapshot entry must appear somewhere in EquipTonics. Example: [A, B, null] against
    /// [B, null, A] gives 2 and 2 filled, and A, B and null are all found, so the loadouts count as
    /// the same.
    /// </summary>
    bool AreEquippedTonicsSameAsTonicsOnOpen()
    {
        TonicManager manager = DestroyableMonoBehaviourSingleton<TonicManager>.instance;

        int mNumberEquippedLast = 0;
        int mNumberEquipped = 0;
        for (int i = 0; i < mTonicsOnMenuOpen.Length; i++)
        {
            mNumberEquippedLast += mTonicsOnMenuOpen[i] != null ? 1 : 0;
            mNumberEquipped += manager.EquipTonics[i] != null ? 1 : 0;
        }

        if (mNumberEquippedLast != mNumberEquipped)
        {
            return false;
        }

        for (int i = 0; i < mTonicsOnMenuOpen.Length; i++)
        {
            bool tonicCanBeFound = false;
            Tonic currentListTonic = mTonicsOnMenuOpen[i];

            for (int j = 0; j < manager.EquipTonics.Length; j++)
            {
                if (currentListTonic == manager.EquipTonics[j])
                {
                    tonicCanBeFound = true;
                }
            }

            if (!tonicCanBeFound)
            {
                return false;
            }
        }

        return true;
    }

    void OnOpenTonicMenuContainerEvent(OpenTonicMenuContainerEvent ev)
    {
        // Set before EnableTonicMenu, which reads it for the full background, the purchase reset
        // and tutorial mode.
        mIsTutorial = ev.Tutorial;

        if (ev.CanvasToDrawInFrontOf != null)
        {
            this.SetCanvasSortOrderOverride(ev.CanvasToDrawInFrontOf);
        }

        EnableTonicMenu(ev.EnableBackground);
    }

	void OnCloseTonicMenuContainerEvent(CloseTonicMenuContainerEvent ev)
	{
		if (IsVisible)
		{
			OnCancel(false);
		}
	}

    /// <summary>
    /// Each new selection restarts the popup delay and hides any open popup. The timer is only
    /// enabled again when the tonic is unlocked and clashes with at least one equipped tonic. Names
    /// are cleared first, so entries from a previous selection do not remain.
    /// </summary>
    void UpdateTonicImcompatibilityList(Tonic tonic)
    {
        mIncompatibleViewTimer = TonicIncompatibilityView.IncompatibilityPopupDelay;
        TonicIncompatibilityView.Hide();
        this.enabled = false;

        if (tonic == null || !DestroyableMonoBehaviourSingleton<TonicManager>.instance.IsTonicUnlocked(tonic))
        {
            return;
        }

        //Reset UI
        for (int i = 0; i < mIncompatibleTonicNames.Length; i++)
        {
            mIncompatibleTonicNames[i] = string.Empty;
        }

        mIncompatibleTonics = DestroyableMonoBehaviourSingleton<TonicManager>.instance.GetInavlidTonicsFromEquippedForThisTonic(tonic);

        int counter = 0;
        foreach (Tonic currentTonic in mIncompatibleTonics)
        {
            mIncompatibleTonicNames[counter] = mTonicConversationGameUtility.GetText(currentTonic.NameIndex);
            counter++;
            this.enabled = true;
        }
    }

	/// <summary>
	/// Neutral white only at exactly 1. For example, 0.8 shows the negative colour as "x0.8", and
	/// 1.5 shows the positive colour as "x1.5".
	/// </summary>
	void SetMultiplierStyle()
	{
		float mult = GetQuillMultiplier();

		QuillMultiplier.Color = Color.white;
		if (mult < 1f)
		{
			QuillMultiplier.Color = NegativeMultiplierColor;
		}
		else if (mult > 1f)
		{
			QuillMultiplier.Color = PositiveMultiplierColor;
		}
		QuillMultiplier.Text = string.Format("x{0:0.0}",GetQuillMultiplier());
	}

    /// <summary>
    /// The extra slot opens when either unlock stat equals 1. Otherwise any tonic in the last slot
    /// (index NumberOfEquippableTonics - 1) is removed so it cannot stay equipped.
    /// </summary>
    void UpdateExtraTonic()
    {
        bool isUnlocked = (DestroyableMonoBehaviourSingleton<GameStatManager>.instance.GetCurrentValue(EGameStats.UnlockedFourthSlot) == 1)
            || (DestroyableMonoBehaviourSingleton<GameStatManager>.instance.GetCurrentValue(EGameStats.UnlockedPermanentFourthSlot) == 1);

        TonicSlotController.UpdateExtraSlot(isUnlocked);

        if (!isUnlocked)
        {
            RemoveTonic(TonicSlotController.GetTonicOfTonicSlotIndex(TonicManager.NumberOfEquippableTonics - 1));
        }
    }

    void SetTutorialMode()
    {
        TonicListController.SetTutorialMode(mIsTutorial);
        TonicSlotController.SetTutorialMode(mIsTutorial);

        // Outside the tutorial submits are always allowed; in the tutorial they wait for
        // TonicTutorialEnableSubmitEvent.
        mIsTutorialSubmitEnabled = !mIsTutorial;

        // Lets conversation UI draw relative to this menu's canvas; reset in OnUIViewHidden for
        // the tutorial.
        DestroyableMonoBehaviourSingleton<ConversationManager>.instance.SetCanvasSortOrderOverride(mTonicMenuCanvas);
    }

    void SetInitialTonicAsNotPurchased()
    {
        TonicManager tonicManager = DestroyableMonoBehaviourSingleton<TonicManager>.instance;
        tonicManager.SetTonicAsNotPurchased(InitialTonic);
    }

    #region UIViewController
    protected override void OnUIViewShown()
    {
        base.OnUIViewShown();

        if (mIsTutorial)
        {
            // During the tutorial the camera renders only the UI and player layers.
            DestroyableMonoBehaviourSingleton<CameraManager>.instance.SetCullingMaskOverride(Layers.LayerUI.Mask | Layers.LayerPlayer.Mask);
        }
    }

    protected override void OnUIViewHidden()
    {
        base.OnUIViewHidden();

        if (mIsTutorial)
        {
            // Re-enables submit so the next opening starts from a usable state.
            mIsTutorialSubmitEnabled = true;
            DestroyableMonoBehaviourSingleton<ConversationManager>.instance.ResetCanvasSortOrderOverride();
        }

        ResetCanvasSortOrderOverride();
    }
    #endregion UIViewController

    void OnTonicTutorialEnableSubmitEvent(TonicTutorialEnableSubmitEvent ev)
    {
        mIsTutorialSubmitEnabled = ev.Enabled;
    }

    public void SetCanvasSortOrderOverride(Canvas canvasToDrawInFrontOf)
    {
        mTonicMenuCanvasOverride.SetCanvasSortOrderOverride(canvasToDrawInFrontOf);
    }

    public void ResetCanvasSortOrderOverride()
    {
        mTonicMenuCanvasOverride.ResetCanvasSortOrderOverride();
    }

    /// <summary>
    /// Needs mTonicMenuContainerDelegate to have been set by InitTonicNotificationDelegateEvent
    /// beforehand.
    /// </summary>
    void OnGetTonicMenuNotificationEvent(GetTonicMenuNotificationEvent ev)
    {
        mTonicMenuContainerDelegate.OnTonicContainerNotificationChange(TonicListController.NotificationCount);
    }

    void OnGameStatUpdatedEvent(GameStatUpdatedEvent ev)
    {
        // A change to the temporary extra-slot stat re-runs the full refresh, which opens or
        // closes the extra slot.
        if (ev.mGameStat == EGameStats.UnlockedFourthSlot)
        {
            OnTonicSelected(mSelectedTonic);
        }
    }
}
