using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class is a multidirectional extension to the UIMenuListController.
/// Add this class onto the parent of all lists in your menu. For example in
/// the UITonicScreenController, the UITonicListController contains the
/// TonicList of UIItemList's. The root of the prefab is the contents holder
/// which will house the scroll area, mask, and scrollbar. You can also add
/// links to the left and right children for moving across X positions
/// instead of up and down in the Y position.
/// </summary>
public class UIMenuMultiListController : MonoBehaviour, IUIListSelectionDelegate
{
    public List<UIMenuListItemController> ListItems = new List<UIMenuListItemController>();

    public Transform Contents;
    private UiScrollController mScrollController;

    public UIMenuMultiListController PreviousListSelectionController;
    public UIMenuMultiListController NextListSelectionController;

    public IUIMultiListSelectionDelegate selectDelegate;

    private int mIndex;
    public bool Vertical = true;

    public int SelectedItemIndex
    {
        get;
        set;
    }

    private Vector3 mContentsInitialPos;

    void Awake()
    {
        // The scroll controller may be missing, in which case ResetList restores neither the
        // position nor the scroll selection. The starting position is cached so ResetList can
        // return to it.
        mScrollController = Contents.GetComponent<UiScrollController>();
        mContentsInitialPos = Contents.localPosition;
    }

    /// <summary>
    /// This should be called in the ShowScreen function of which
    /// this is being used.  This allows for us to pass in the
    /// index of the list we want so, we can limit it to up and down.
    /// </summary>
    /// <param name="index"></param>
    public void SetListNavigation(int index)
    {
        // mIndex identifies this list to selectDelegate in every callback.
        mIndex = index;
        for (int i = 0; i < ListItems.Count; ++i)
        {
            ListItems[i].selectDelegate = this;
            // Navigation is a struct, so it is copied, changed and assigned back; editing the copy
            // alone has no effect.
            Navigation navigation = ListItems[i].Selectable.navigation;
            if (Vertical)
            {
                // Vertical lists link up and down here. The cross-axis links to neighbouring lists
                // are set in OnSelectionChange.
                navigation.selectOnUp = GetExplicitNav(i, -1);
                navigation.selectOnDown = GetExplicitNav(i, 1);
            }
            else
            {
                navigation.selectOnLeft = GetExplicitNav(i, -1);
                navigation.selectOnRight = GetExplicitNav(i, 1);
            }
            ListItems[i].Selectable.navigation = navigation;
        }

        // Set the Selected Item to Left
        OnSelectionChange(0);
    }

    private Selectable GetExplicitNav(int index, int val)
    {
        // Inactive items are skipped recursively and the ends return null, so there is no wrap.
        // With items 0 to 3 and item 2 inactive, moving forward from 1 reaches 3.
        index += val;
        if (index >= 0 && index < ListItems.Count)
        {
            if (ListItems[index].gameObject.activeInHierarchy)
            {
                return ListItems[index].Selectable;
            }
            return GetExplicitNav(index, val);
        }
        return null;
    }

    public Selectable GetCurrentSelectable()
    {
        // SelectedItemIndex must be a valid index into ListItems.
        return ListItems == null ? null : ListItems[SelectedItemIndex].Selectable;
    }

    public void OnSelectionChange(int listIndex)
    {
        // selectDelegate must be assigned before SetListNavigation or ResetList, because both call
        // this and it is used without a null check.
        SelectedItemIndex = listIndex;

        // We need to connect the next and previous list controllers.
        // Cache the navigation on each list item so, when a random
        // list item is hovered over and then a user moves to the
        // right, they return to the same list item.
        Navigation navigation = ListItems[listIndex].Selectable.navigation;
        // Cross links point at the neighbouring list's current selection, so they are refreshed on
        // every change. Only the newly selected item gets updated links.
        if (Vertical)
        {
            if (PreviousListSelectionController != null)
            {
                navigation.selectOnLeft = PreviousListSelectionController.GetCurrentSelectable();
            }
            if (NextListSelectionController != null)
            {
                navigation.selectOnRight = NextListSelectionController.GetCurrentSelectable();
            }
        }
        else
        {
            if (PreviousListSelectionController != null)
            {
                navigation.selectOnUp = PreviousListSelectionController.GetCurrentSelectable();
            }
            if (NextListSelectionController != null)
            {
                navigation.selectOnDown = NextListSelectionController.GetCurrentSelectable();
            }
        }

        ListItems[listIndex].Selectable.navigation = navigation;

        // Traverse up chain.
        selectDelegate.OnSelectionChange(listIndex, mIndex);
    }

    public void OnSelectionSubmit(int listIndex)
    {
        selectDelegate.OnSelectionSubmit(listIndex, mIndex);
    }

    public void OnSelectionCancel()
    {
        selectDelegate.OnSelectionCancel(mIndex);
    }

    public void ResetList()
    {
        // Selection moves to item 0 before the contents scroll back, so ListItems must not be
        // empty.
        OnSelectionChange(0);
        if (mScrollController != null)
        {
            Contents.localPosition = mContentsInitialPos;
            mScrollController.OverrideSelectedObject(ListItems[0].gameObject);
        }
    }
}
