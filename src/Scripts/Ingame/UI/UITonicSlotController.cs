using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Controller for the tonic slot menu, showing the currently equipped tonics in each slot
/// </summary>
public class UITonicSlotController : UIViewController, IUIListSelectionDelegate, IUITonicListSelectionDelegate
{
    #region Public Fields

    /// <summary>
    /// The list of tonic slots
    /// </summary>
    public UITonicListItemController[] Slots;

    /// <summary>
    /// The UI delegate for Tonic selection
    /// </summary>
    public IUITonicSlotDelegate TonicSelectionDelegate;

    /// <summary>
    /// The current Tonic Slot
    /// </summary>
    public int CurrentTonicSlot { get; private set; }

    #endregion
    #region Unity Methods

    /// Unity's Awake method
    protected override void Awake()
    {
        base.Awake();

        // Sized by NumberOfEquippableTonics while the loops use Slots.Length; the two must match
        // or indexing throws.
        mTonicSlotValues = new Tonic[TonicManager.NumberOfEquippableTonics];
        
        // Cached so SetTutorialMode can switch the first slot's navigation mode.
        FistSlotSelectable = Slots[0].GetComponent<Selectable>();

        for (int index = 0; index < Slots.Length; index++)
        {
            Slots[index].selectDelegate = this;
            Slots[index].tonicSelectDelegate = this;
        }
    }

    /// Unity's Start method
    protected override void Start()
    {
        base.Start();

        // Also created lazily in UpdateTonicSlotInfo, because Show can run before Start.
        mTonicSlotGameUtility = new LocalisationGameUtility(SlotTextObject.TextData);
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// show the Tonic Menu
    /// </summary>
    public override void Show(bool immediate = false)
    {
        base.Show(immediate);
        
        var tonicManager = TonicManager.instance;

        for (int tonicSlotIndex = 0; tonicSlotIndex < Slots.Length; tonicSlotIndex++)
        {
            var tonic = tonicManager.GetEquippedTonicAtIndex(tonicSlotIndex);
            // The single-argument UpdateTonicSlotInfo writes to CurrentTonicSlot, so it is set per
            // slot and reset to 0 after the loop.
            CurrentTonicSlot = tonicSlotIndex;
            UpdateTonicSlotInfo(tonic);
        }
        CurrentTonicSlot = 0;

        // The extra slot is shown if either the temporary or the permanent unlock stat equals 1.
        var isExtraSlotEnabled = GameStatManager.instance.GetCurrentValue(EGameStats.UnlockedFourthSlot) == 1  ||  GameStatManager.instance.GetCurrentValue(EGameStats.UnlockedPermanentFourthSlot) == 1;
        UpdateExtraSlot(isExtraSlotEnabled);
        
        // The menu opens non-interactable; SetInteractable(true) must be called to take input and
        // focus slot 0.
        SetInteractable(false);
    }

    /// <summary>
    /// called by sub-comonent slot list when changing slot
    /// </summary>
    /// <param name="slotIndex"> index of the tonic slot </param>
    public void OnSelectionChange(int slotIndex)
    {
        CurrentTonicSlot = slotIndex;
        // The stored tonic is null for an empty slot, so delegates must accept null.
        TonicSelectionDelegate.OnTonicSlotSelected(mTonicSlotValues[slotIndex]);
    }

    /// <summary>
    /// called by sub-comonent slot list when player press select
    /// </summary>
    /// <param name="slotIndex"> index of the tonic slot </param>
    public void OnSelectionSubmit(int slotIndex)
    {
        TonicSelectionDelegate.OnTonicSlotSubmit(mTonicSlotValues[slotIndex]);
    }

    /// <summary>
    /// called by sub-comonent slot list when player wants to remove tonic
    /// </summary>
    /// <param name="slotIndex"> index of the tonic slot </param>
    public void OnTonicSelectionRemove(int slotIndex)
    {
        TonicSelectionDelegate.OnTonicSlotRemove(mTonicSlotValues[slotIndex]);
    }
    
    /// <summary>
    /// called by sub-comonent slot list when player press cancel
    /// </summary>
    public void OnSelectionCancel()
    {
        TonicSelectionDelegate.OnTonicSlotCancel();
    }

    /// <summary>
    /// enable/disable the equip icon
    /// </summary>
    public void SetEquipIcon(int slotIndex, bool enable)
    {
        Slots[slotIndex].SetEquippedIcon(enable);
    }

    /// <summary>
    /// get the current gameobject of the slot
    /// </summary>
    public GameObject GetTonicSlotGameObject(int slotIndex)
    {
        return Slots[slotIndex].gameObject;
    }
    
    /// <summary>
    /// get the current tonic of the current view index
    /// </summary>
    /// <param name="index">tonic slot index</param>
    /// <returns>Tonic</returns>
    public Tonic GetTonicOfTonicSlotIndex(int index)
    {
        return mTonicSlotValues[index];
    }

    /// <summary>
    /// Update the slot info from the current selected slot
    /// </summary>
    /// <param name="tonic">Tonic Object</param>
    public void UpdateTonicSlotInfo(Tonic tonic)
    {
        UpdateTonicSlotInfo(tonic, CurrentTonicSlot);
    }

    /// <summary>
    /// Update the slot values
    /// </summary>
    public void UpdateSlotTonicValues(Tonic tonic, int slotIndex)
    {
        mTonicSlotValues[slotIndex] = tonic;
    }


    /// <summary>
    /// Update the slot info with desired slot index
    /// </summary>
    /// <param name="tonic">Tonic Object</param>
    /// <param name="slotIndex">slot index</param>
    public void UpdateTonicSlotInfo(Tonic tonic, int slotIndex)
    {
        // An empty slot is labelled with localised text plus a 1-based number, e.g. index 2 shows
        // the text followed by " 3".
        string EmptyString;

        if (tonic == null)
        {
            if (mTonicSlotGameUtility == null)
            {
                mTonicSlotGameUtility = new LocalisationGameUtility(SlotTextObject.TextData);
            }

            EmptyString = mTonicSlotGameUtility.GetText(SlotTextObject.LocalisedTextIndex);

            Slots[slotIndex].SetItem(slotIndex, null, string.Format(EmptyString + " {0}",(slotIndex + 1)));
            mTonicSlotValues[slotIndex] = tonic;
            SetEquipIcon(slotIndex, false);
        }
        else
        {
            var tonicManager = TonicManager.instance;
            if (!tonicManager.IsTonicUnlocked(tonic))
            {
                // A locked tonic is displayed with LockedTonic's preview and price, and the stored
                // slot value is left unchanged here.
                tonic = LockedTonic;
                Slots[slotIndex].SetItem(slotIndex, tonic.Preview, string.Empty, null, tonic.UnlockPrice);
            }
            else
            {
                var isOwned = tonicManager.IsTonicPurchased(tonic);
                var isValidCombination = tonicManager.CheckTonicCombinationIsValidWithEquipped(tonic);

                // The slot only looks active when the tonic is both owned and a valid combination
                // with the equipped ones.
                Slots[slotIndex].SetSlotInfoAsActive(isOwned && isValidCombination);

                // Icon priority: MoneyIcon if not owned, otherwise InvalidIcon if the combination
                // is invalid, otherwise no icon.
                Sprite icon = isValidCombination ? null : InvalidIcon;
                icon = isOwned ? icon : MoneyIcon;

                Slots[slotIndex].SetItem(slotIndex, tonic.Preview, string.Empty, icon, tonic.UnlockPrice);
                mTonicSlotValues[slotIndex] = tonic;
                SetEquipIcon(slotIndex, tonicManager.IsTonicEquipped(tonic));
            }
        }
    }

    /// <summary>
    /// Update all the tonic slots list
    /// </summary>
    public void UpdateAllTonicSlotInfo()
    {
        for (int slotIndex = 0; slotIndex < Slots.Length; slotIndex++)
        {
            // Re-renders from stored values so that unlock, purchase and equip changes show
            // without refetching equipped tonics.
            UpdateTonicSlotInfo(mTonicSlotValues[slotIndex], slotIndex);
        }
    }

    /// <summary>
    /// set whether the tonic slot is interactable
    /// </summary>
    /// <param name="interactable">bool value</param>
    public void SetInteractable(bool interactable)
    {
        // Disabling the component as well as the canvas group keeps the slots from reacting to
        // input while shown passively.
        mCanvasGroup.interactable = interactable;
        enabled = interactable;

        if(enabled)
        {
            // Gives slot 0 the event system focus so controller navigation starts there.
            EventSystem.current.SetSelectedGameObject(Slots[0].gameObject);
        }
    }

    /// <summary>
    /// Returns the first empty slot whose object is active in the hierarchy, which skips the hidden
    /// extra slot; -1 if none is free.
    /// </summary>
    public int GetFirstAvailableSlot()
    {
        for(int otherSlotIndex = 0; otherSlotIndex < mTonicSlotValues.Length; otherSlotIndex++)
        {
            if (mTonicSlotValues[otherSlotIndex] == null && Slots[otherSlotIndex].gameObject.activeInHierarchy)
            {
                return otherSlotIndex;
            }
        }

        return -1;
    }

    public void UpdateExtraSlot(bool enabled)
    {
        // The last equippable index is the extra slot that is shown only when unlocked.
        Slots[TonicManager.NumberOfEquippableTonics - 1].gameObject.SetActive(enabled);
    }
    
    public void OnMove(int itemIndex, MoveDirection moveDirection)
    {
        // The move sound plays for every move, whatever the index or direction.
        AKTonicMove.Post(this.gameObject);
    }
    
    /// <summary>
    /// Enables Or Disables tutorial, settings custom navigation in view
    /// </summary>
    public void SetTutorialMode(bool enable)
    {
        // Navigation is a struct, so it is copied, edited and assigned back; editing the copy
        // alone has no effect.
        var currNav = FistSlotSelectable.navigation;
        currNav.mode = enable ? Navigation.Mode.Explicit : Navigation.Mode.Automatic;
        FistSlotSelectable.navigation = currNav;
    }
    #endregion

    #region Private Fields

    private Tonic[] mTonicSlotValues;

    #endregion

    public Sprite MoneyIcon;
    public Sprite InvalidIcon;
    public Tonic LockedTonic;

    public LocalisedTextObject SlotTextObject;

    public AK.Wwise.Event AKTonicMove;

    private LocalisationGameUtility mTonicSlotGameUtility;

    private Selectable FistSlotSelectable;
}
