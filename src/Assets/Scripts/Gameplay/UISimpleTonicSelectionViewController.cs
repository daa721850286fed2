/*
 * Runs a tonic shop with one column per tonic type: column i in TonicShopItems lists tonics whose
 * type, cast to int, equals i. Show builds each column's list of tonic indexes and refreshes its
 * arrows and notification badge. OnTonicChanged then cycles through the entries in the current
 * column (up/down) or through the columns (left/right), and updates the item, the description and
 * the running total. Each column keeps its own chosen entry and price, and the total is the sum of
 * those prices. Submitting activates every column's chosen tonic and spends the total, but only if
 * the player has enough quills. Cancelling clears all columns back to the empty entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using System.Runtime.CompilerServices;

public class UISimpleTonicSelectionViewController : UIViewController, IUIListSelectionDelegate
{
    /// <summary>
    /// Icons for one column; listSelectionIcons is indexed by column and needs at least as many
    /// entries as TonicShopItems.
    /// </summary>
    [Serializable]
    public class ListSelectionIcons
    {
        public UIImageController UpArrow;
        public UIImageController DownArrow;
        public UIImageController SelectBox;
    }

    /// <summary>
    /// Per-column cursor. TonicIndexes holds indexes into mTonicLookup.Tonics, with a leading -1
    /// that stands for "no tonic". CurrentIndex is a position in that list, not a tonic index.
    /// </summary>
    private class TonicIndexLookup
    {
        public List<int> TonicIndexes;
        public int CurrentIndex;

        public TonicIndexLookup()
        {
            TonicIndexes = new List<int>();
        }
    }

    public TextData TonicText;
    public UITextController TotalPriceText;
    public UITextController TotalQuillText;
    public UITextController TonicName;
    public UITextController TonicDescription;
    public LocalisedTextObject PurchaseFailMessage;
    public LocalisedTextObject EmptyTonicTitle;

    /// <summary>
    /// Indexed by column, like NotificationIcons, mTonicPrices and mNotificationCounts.
    /// </summary>
    public ListSelectionIcons[] listSelectionIcons;
    public UIImageController[] NotificationIcons;
    public UIShopListItemController[] TonicShopItems;

    private TonicLookup mTonicLookup;
    private LocalisationGameUtility mTonicConversationGameUtility;
    private LocalisationGameUtility mTonicMessageGameUtility;
    private TonicIndexLookup[] mTonicIndexLookup;
    /// <summary>
    /// Column whose shop item has focus and receives up/down input.
    /// </summary>
    private int mCurrentTonicListIndex = 0;
    /// <summary>
    /// Price of the tonic currently chosen in each column; 0 while a column shows the empty entry.
    /// </summary>
    private int[] mTonicPrices;
    private int mTotalPrice;
    private GameObject FirstSelectedObject;
    /// <summary>
    /// Unlocked but unviewed tonics per column, counted in Show and decremented as they are viewed.
    /// </summary>
    private int[] mNotificationCounts;

    protected override void Start()
    {
        base.Start();

        mTonicLookup = TonicManager.instance.TonicLookup;
        mTonicConversationGameUtility = new LocalisationGameUtility(TonicText, false);
        mTonicMessageGameUtility = new LocalisationGameUtility(PurchaseFailMessage.TextData, false);
        // One lookup per shop item, so the number of columns is TonicShopItems.Length.
        mTonicIndexLookup = new TonicIndexLookup[TonicShopItems.Length];
        for (int i = 0; i < TonicShopItems.Length; i++)
        {
            mTonicIndexLookup[i] = new TonicIndexLookup();
        }

        mTonicPrices = new int[TonicShopItems.Length];
        mNotificationCounts = new int[TonicShopItems.Length];

        FirstSelectedObject = TonicShopItems[0].gameObject;
    }

    public override void Show(bool immediate = false)
    {
        // Until the vendor has been met, the menu reports itself closed straight away and never
        // shows.
        if(GameStatManager.instance.GetCurrentValue(EGameStats.MetVendi) == 0)
        {
            EventDispatcher<TonicVendorMenuClosed>.Dispatch();
            return;
        }

        base.Show(immediate);

        TonicManager.instance.SetupTonics();

        for (int i = 0; i < TonicShopItems.Length; i++)
        {
            TonicShopItems[i].GetComponent<UIShopListItemController>().selectDelegate = this;
            UpdateListArrows(i);
            // The cast maps column i to tonic type i, so column order must follow the enum order.
            mNotificationCounts[i] = GetNotificationCount((Tonic.TonicType)i);
            SetNotificationIcon(i);
            // Rebuilds TonicIndexes. CurrentIndex is not reset here, so a column keeps its
            // previous position.
            GetTonicIndexesByType(i);
        }

        mCurrentTonicListIndex = 0;
        // -1 blanks the name and description until a move picks a tonic.
        UpdateTonicDescription(-1);
        UpdateListSelection(0);

        UpdateTotalPrice();

        EventSystem.current.SetSelectedGameObject(FirstSelectedObject);
    }

    /// <summary>
    /// Rebuilds a column's list as the -1 empty entry followed by unlocked tonics of that type, in
    /// lookup order. Example: unlocked type-1 tonics at positions 2 and 5 give column 1 the list
    /// [-1, 2, 5].
    /// </summary>
    private void GetTonicIndexesByType(int listIndex)
    {
        mTonicIndexLookup[listIndex].TonicIndexes.Clear();
        mTonicIndexLookup[listIndex].TonicIndexes.Add(-1);

        for (int i = 0; i < mTonicLookup.Tonics.Length; i++)
        {
            Tonic tonic = mTonicLookup.Tonics[i];
            bool isUnlocked = TonicManager.instance.IsTonicUnlocked(tonic);
            bool isTonicType = (int)tonic.Type == listIndex;

            if(isUnlocked && isTonicType)
            {
                mTonicIndexLookup[listIndex].TonicIndexes.Add(i);
            }
        }

    }

    /// <summary>
    /// Up/down step through the current column's list and left/right step through the columns, both
    /// wrapping at the ends. The newly chosen entry then drives the badge, item, description,
    /// highlight and total.
    /// </summary>
    public void OnTonicChanged(BaseEventData eventData)
    {
        AxisEventData data = eventData as AxisEventData;
        MoveDirection direction = data.moveDir;
        switch (direction)
        {
            case MoveDirection.Up:
                {
                    mTonicIndexLookup[mCurrentTonicListIndex].CurrentIndex--;
                    // Wraps to the end: with a 3-entry list, Up from 0 gives -1, which becomes 2.
                    mTonicIndexLookup[mCurrentTonicListIndex].CurrentIndex = mTonicIndexLookup[mCurrentTonicListIndex].CurrentIndex >= 0 ? mTonicIndexLookup[mCurrentTonicListIndex].CurrentIndex : mTonicIndexLookup[mCurrentTonicListIndex].TonicIndexes.Count -1;
                    break;
                }
            case MoveDirection.Down:
                {
                    mTonicIndexLookup[mCurrentTonicListIndex].CurrentIndex++;
                    // Wraps to the start: with a 3-entry list, Down from 2 gives 3, which becomes
                    // 0.
                    mTonicIndexLookup[mCurrentTonicListIndex].CurrentIndex = mTonicIndexLookup[mCurrentTonicListIndex].CurrentIndex < mTonicIndexLookup[mCurrentTonicListIndex].TonicIndexes.Count ? mTonicIndexLookup[mCurrentTonicListIndex].CurrentIndex : 0;
                    break;
                }
            case MoveDirection.Left:
                {
                    mCurrentTonicListIndex--;
                    // Switching columns keeps that column's own CurrentIndex, so its earlier
                    // choice stays in place.
                    mCurrentTonicListIndex = mCurrentTonicListIndex >= 0 ? mCurrentTonicListIndex : mTonicIndexLookup.Length - 1;
                    break;
                }
            case MoveDirection.Right:
                {
                    mCurrentTonicListIndex++;
                    mCurrentTonicListIndex = mCurrentTonicListIndex < mTonicIndexLookup.Length ? mCurrentTonicListIndex : 0;
                    break;
                }
        }

        EventSystem.current.SetSelectedGameObject(TonicShopItems[mCurrentTonicListIndex].gameObject);

        // Position in the list; mapping it through TonicIndexes yields the tonic index, which is
        // -1 at position 0.
        int tonicsIndex = mTonicIndexLookup[mCurrentTonicListIndex].CurrentIndex;

        int tonicIndex = mTonicIndexLookup[mCurrentTonicListIndex].TonicIndexes[tonicsIndex];

        UpdateNotifications(mCurrentTonicListIndex, tonicIndex);
        UpdateTonicItem(mCurrentTonicListIndex, tonicIndex);
        UpdateTonicDescription(tonicIndex);
        UpdateListSelection(mCurrentTonicListIndex);

        UpdateTotalPrice();

        // Marks the event used, so the move is not also handled by default navigation.
        eventData.Use();
    }


    /// <summary>
    /// -1 clears both texts; any other value must be a valid index into mTonicLookup.Tonics.
    /// </summary>
    void UpdateTonicDescription(int tonicindex)
    {
        if(tonicindex == -1)
        {
            TonicName.Text = string.Empty;
            TonicDescription.Text = string.Empty;
            return;
        }

        Tonic tonic = mTonicLookup.Tonics[tonicindex];

        TonicName.Text = mTonicConversationGameUtility.GetText(tonic.NameIndex, PlayerType.MainPlayer);
        TonicDescription.Text = mTonicConversationGameUtility.GetText(tonic.DescriptionIndex, PlayerType.MainPlayer);
    }

    /// <summary>
    /// Shows the column's chosen tonic on its shop item and records its price for UpdateTotalPrice.
    /// For -1 it shows the empty title with no preview and price "0".
    /// </summary>
    private void UpdateTonicItem(int tonicListIndex, int tonicIndex)
    {
        
        if(tonicIndex == -1)
        {
            TonicShopItems[tonicListIndex].GetComponent<UIShopListItemController>()
                .SetItem(
                    tonicIndex,
                    null,
                    mTonicMessageGameUtility.GetText(EmptyTonicTitle.LocalisedTextIndex, PlayerType.MainPlayer),
                    "0");

            mTonicPrices[tonicListIndex] = 0;
            return;
        }

        Tonic tonic = mTonicLookup.Tonics[tonicIndex];

        TonicShopItems[tonicListIndex].GetComponent<UIShopListItemController>()
            .SetItem(
                tonicIndex,
                tonic.Preview,
                mTonicConversationGameUtility.GetText(tonic.NameIndex, PlayerType.MainPlayer),
                tonic.ActivatePrice.ToString());


        mTonicPrices[tonicListIndex] = tonic.ActivatePrice;
    }

    /// <summary>
    /// The first time a tonic is shown, it is marked viewed and the column's badge count drops by
    /// one; already viewed tonics and -1 change nothing.
    /// </summary>
    private void UpdateNotifications(int listIndex, int tonicIndex)
    {
        if (tonicIndex != -1)
        {
            TonicManager manager = TonicManager.instance;
            Tonic tonic = mTonicLookup.Tonics[tonicIndex];
            if (!manager.IsTonicViewed(tonic))
            {
                manager.SetTonicAsViewed(tonic);
                mNotificationCounts[listIndex]--;
                SetNotificationIcon(listIndex);
            }
        }
    }

    /// <summary>
    /// Sums the column prices and shows the balance left after buying. Example: prices 10, 0 and 25
    /// with 50 quills give 35 and 15; the balance shows negative when the total exceeds the quills.
    /// </summary>
    private void UpdateTotalPrice()
    {
        mTotalPrice = 0;
        for (int i = 0; i < mTonicPrices.Length; i++)
        {

            mTotalPrice += mTonicPrices[i];

        }

        TotalPriceText.Text = mTotalPrice.ToString();
        TotalQuillText.Text = (SavegameManager.instance.GetAllQuillCount() - mTotalPrice).ToString();
    }

    public void OnSelectionChange(int itemIndex)
    {

    }

    /// <summary>
    /// Buys all column choices at once. The whole total must be affordable, or nothing is activated
    /// and a message box with only an OK answer is shown.
    /// </summary>
    public void OnSelectionSubmit(int tonicIndex)
    {
        SavegameManager savemanager = SavegameManager.instance;

        if (savemanager.GetAllQuillCount() >= mTotalPrice)
        {
            //Activate the tonic of the list
            for (int i = 0; i < TonicShopItems.Length; i++)
            {
                // Position 0 is the -1 empty entry, so columns left empty are skipped.
                if(mTonicIndexLookup[i].CurrentIndex != 0) //Check if we actually selected something
                {
                    ActivateTonic(mTonicIndexLookup[i].TonicIndexes[mTonicIndexLookup[i].CurrentIndex]);
                }
            }

            //Remove prices from total
            SavegameManager.instance.SpendQuills(mTotalPrice);

            // The closed event is dispatched before the quill text is refreshed to the new
            // balance.
            EventDispatcher<TonicVendorMenuClosed>.Dispatch();
            TotalQuillText.Text = SavegameManager.instance.GetAllQuillCount().ToString();

        }
        else
        {
            MessageBoxParams messageParams = new MessageBoxParams();
            messageParams.neutralAnswer = MessageAnswer.Ok;
            messageParams.positiveAnswer = MessageAnswer.NotShown;
            messageParams.negativeAnswer = MessageAnswer.NotShown;
            MessageBoxController.instance.Show(mTonicMessageGameUtility.GetText(PurchaseFailMessage.LocalisedTextIndex, PlayerType.MainPlayer), null, null, messageParams);
        }

    }

    private void ActivateTonic(int tonicIndex)
    {
        TonicManager manager = TonicManager.instance;
        manager.ActivateTonic(mTonicLookup.Tonics[tonicIndex]);
    }

    private void UpdateListSelection(int listIndex)
    {
        for (int i = 0; i < TonicShopItems.Length; i++)
        {
            // Only the given column's select box is opaque; the others get alpha 0.
            listSelectionIcons[i].SelectBox.Alpha = i != listIndex ? 0 : 1;
        }
    }

    /// <summary>
    /// Shows the up and down arrows only when the column has at least one unlocked tonic of its
    /// type, stopping at the first one found.
    /// </summary>
    private void UpdateListArrows(int listIndex)
    {
        bool hasUnlockedTonics = false;

        TonicManager manager = TonicManager.instance;
        for (int i = 0; i < mTonicLookup.Tonics.Length; i++)
        {
            Tonic tonic = mTonicLookup.Tonics[i];
            bool isAvailable = manager.IsTonicUnlocked(tonic);
            bool isTonicType = (int)tonic.Type == listIndex;

            if (isAvailable && isTonicType)
            {
                hasUnlockedTonics = true;
                break;
            }
        }

        listSelectionIcons[listIndex].UpArrow.Alpha = !hasUnlockedTonics ? 0 : 1;
        listSelectionIcons[listIndex].DownArrow.Alpha = !hasUnlockedTonics ? 0 : 1;

    }

    /// <summary>
    /// Counts tonics of the given type that are unlocked and not yet viewed; this seeds the
    /// per-column badge counts.
    /// </summary>
    public int GetNotificationCount(Tonic.TonicType tonicType)
    {
        TonicManager manager = TonicManager.instance;
        int count = 0;
        for (int i = 0; i < mTonicLookup.Tonics.Length; i++)
        {
            Tonic tonic = mTonicLookup.Tonics[i];
            if (tonic.Type == tonicType)
            {
                bool isUnlocked = manager.IsTonicUnlocked(tonic);
                bool isViewed = manager.IsTonicViewed(tonic);
                if (isUnlocked && !isViewed)
                {
                    count ++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// The parameter is a column index and selects the badge for that column.
    /// </summary>
    private void SetNotificationIcon(int tonicIndex)
    {
        if(mNotificationCounts[tonicIndex] > 0)
        {
            NotificationIcons[tonicIndex].Visible = true;
        }
        else
        {
            NotificationIcons[tonicIndex].Visible = false;
        }
    }

    /// <summary>
    /// Returns every column to the empty entry, so all prices and the total become 0; the focused
    /// column keeps its highlight.
    /// </summary>
    private void ResetTonicSelections()
    {
        for (int i = 0; i < TonicShopItems.Length; i++)
        {
            UpdateTonicItem(i, -1);
            mTonicIndexLookup[i].CurrentIndex = 0;
        }
        UpdateTonicDescription(-1);
        UpdateListSelection(mCurrentTonicListIndex);
        UpdateTotalPrice();
    }

    /// <summary>
    /// Cancel clears the choices rather than closing the menu.
    /// </summary>
    public void OnSelectionCancel()
    {
        ResetTonicSelections();
    }
}
