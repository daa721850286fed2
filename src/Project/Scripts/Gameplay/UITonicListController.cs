/*
 * Builds one pooled list item per tonic at Awake, with list index i matching tonic index i, and
 * keeps a tonic-to-index dictionary for reverse lookups. Item events are forwarded to
 * TonicSelectionDelegate, and the first view of an unlocked tonic clears its notification.
 * UpdateAllTonicListInfo redraws each item's price, state icon and dimming against the tonic
 * currently being considered. FilterTonicList hides unavailable tonics and resizes the grid
 * content. OnMove lets left/right navigation skip hidden items.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UITonicListController : UIViewController, IUIListSelectionDelegate, IUITonicListSelectionDelegate
{
    public Transform ScrollContent;
    public Vector2 IconSize;
    public Vector2 StateIconSize;

    /// <summary>
    /// Receives every selection, submit, cancel, remove and notification-count event from this
    /// list.
    /// </summary>
    public IUITonicSelectionDelegate TonicSelectionDelegate;

    public GameObject ListItemPrefab;
    public GridLayoutGroup GridLayout;

    public UiScrollController UIScrollController;

    public AK.Wwise.Event AKTonicMove;

    private UITonicListItemController[] mListItems;
    private Vector3 mContentsInitialPos;

    #region STATE ICONS
    public Sprite MoneyIcon;
    public Sprite InvalidIcon;

    /// <summary>
    /// Its preview and unlock price are shown in place of any tonic that is still locked.
    /// </summary>
    public Tonic LockedTonic;
    #endregion

    /// <summary>
    /// Maps each tonic back to its list index. Reverse lookups throw for a tonic that is not in
    /// TonicLookup.Tonics.
    /// </summary>
    private Dictionary<Tonic, int> mListLookup = new Dictionary<Tonic, int>();

    public CanvasGroup CanvasGroup;
    public int CurrentListItem = 0;
    public Transform ListCenterTransform;

    private Tonic[] mTonicLookup;

    private bool mIsTutorial;

    private RectTransform ContentsRectTransform;
    private float ContentsWidth;

    private int mNotificationCount;
    /// <summary>
    /// Each read recounts unlocked, unviewed tonics and overwrites mNotificationCount.
    /// OnSelectionChange decrements that stored value, so the counts it reports start from the last
    /// read of this property.
    /// </summary>
    public int NotificationCount
    {
        get
        {
            TonicManager manager = TonicManager.instance;
            mNotificationCount = 0;
            for (int i = 0; i < mListItems.Length; i++)
            {
                Tonic tonic = mTonicLookup[i];
                if (manager.IsTonicUnlocked(tonic))
                {
                    if (!manager.IsTonicViewed(tonic))
                    {
                        mNotificationCount++;
                    }
                }
            }

            return mNotificationCount;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Tonic index i and mListItems[i] refer to the same tonic throughout the class.
        mTonicLookup = TonicManager.instance.TonicLookup.Tonics;

        // Saved so that Show can scroll the content back to its starting place.
        mContentsInitialPos = ScrollContent.position;

        mListItems = new UITonicListItemController[mTonicLookup.Length];

        for (int i = 0; i < mListItems.Length; i++)
        {
            PoolableGameObject PoolItem = GameObjectPooler.instance.GetPooledGameObject(ListItemPrefab);
            PoolItem.transform.SetParent(ScrollContent);
            // Reset after reparenting so the pooled item keeps its prefab size under the scroll
            // content.
            PoolItem.transform.localScale = Vector3.one;
            mListItems[i] = PoolItem.GetComponent<UITonicListItemController>();

            mListItems[i].selectDelegate = this;
            mListItems[i].tonicSelectDelegate = this;
            mListItems[i].SetIconSize(IconSize);
            mListItems[i].SetIconStateSize(StateIconSize);
        }

        for (int i = 0; i < mListItems.Length; i++)
        {
            SetTonicListLookup(i);
        }


        ContentsRectTransform = ScrollContent.GetComponent<RectTransform>();
        // The width is kept fixed; FilterTonicList only changes the height.
        ContentsWidth = ContentsRectTransform.sizeDelta.x;
    }

    public override void Show(bool immediate = false)
    {
        base.Show(immediate);
        ScrollContent.position = mContentsInitialPos;
        TonicManager manager = TonicManager.instance;
        CurrentListItem = 0;
        // Enabling interaction also selects item 0, since CurrentListItem has just been reset.
        SetInteractable(true);

        for (int i = 0; i < mListItems.Length; i++)
        {
            Tonic tonic = mTonicLookup[i];
            mListItems[i].SetNotificationVisible(manager.IsTonicUnlocked(tonic) && !manager.IsTonicViewed(tonic));
        }
    }

    /// <summary>
    /// The delegate hears about the selection before the tonic is marked viewed. A tonic's
    /// notification is cleared only once, the first time it is selected while unlocked.
    /// </summary>
    public void OnSelectionChange(int itemIndex)
    {
        CurrentListItem = itemIndex;

        Tonic tonic = mTonicLookup[itemIndex];
        TonicSelectionDelegate.OnTonicListSelected(tonic);

        TonicManager manager = TonicManager.instance;

        if(manager.IsTonicUnlocked(tonic))
        {
            if(!manager.IsTonicViewed(tonic))
            {
                manager.SetTonicAsViewed(tonic);
                mListItems[itemIndex].SetNotificationVisible(false);
                mNotificationCount--;
                TonicSelectionDelegate.OnTonicListNotificationChange(mNotificationCount);
            }    
        }
    }

    public void OnSelectionSubmit(int itemIndex)
    {
        TonicSelectionDelegate.OnTonicListSubmit(mTonicLookup[itemIndex]);
    }

    public void OnSelectionCancel()
    {
        TonicSelectionDelegate.OnTonicListCancel();
    }

    public void OnTonicSelectionRemove(int itemIndex)
    {
        TonicSelectionDelegate.OnTonicListRemove(mTonicLookup[itemIndex]);
    }

    public void SetEquipIcon(Tonic tonic, bool enable)
    {
        int listIndex = mListLookup[tonic];
        mListItems[listIndex].EquippedIcon.Visible = enable;

    }

    public void SetTonicListLookup(int itemIndex)
    {
        Tonic tonic = mTonicLookup[itemIndex];

        mListLookup[tonic] = itemIndex;
    }


    /// <summary>
    /// Locked tonics show LockedTonic's preview and unlock price and return early, leaving the slot
    /// dimming and equip icon as they were. For unlocked tonics, the price shows only while
    /// unpurchased (-1 hides it). MoneyIcon takes precedence over InvalidIcon, and the slot is full
    /// alpha only when the tonic is purchased and compatible. Example: purchased but incompatible
    /// gives InvalidIcon, a hidden price and a dimmed slot.
    /// </summary>
    public void UpdateTonicInfo(Tonic listTonic, Tonic currentTonics)
    {
        TonicManager manager = TonicManager.instance;
        int listTonicIndex = mListLookup[listTonic];

        bool unlocked = manager.IsTonicUnlocked(listTonic);

        if(!unlocked)
        {
            listTonic = LockedTonic;
            mListItems[listTonicIndex].SetItem(listTonicIndex, listTonic.Preview, string.Empty, null, listTonic.UnlockPrice);
            return;
        }

        bool isTonicCompatible = CheckTonicCompatitibility(listTonic, currentTonics);
        bool isPurchased = manager.IsTonicPurchased(listTonic);
        bool isEquipped = manager.IsTonicEquipped(listTonic);
        int ItemPrice = (!isPurchased && unlocked) ? listTonic.UnlockPrice : -1;
        Sprite iconSprite = !isTonicCompatible ? InvalidIcon : null;
        iconSprite = !isPurchased ? MoneyIcon : iconSprite;

        mListItems[listTonicIndex].SetItem(listTonicIndex, listTonic.Preview, null, iconSprite, ItemPrice);
        mListItems[listTonicIndex].SetSlotInfoAsActive(isPurchased ? isTonicCompatible : false );

        SetEquipIcon(listTonic, isEquipped);
    }

    #region Filting Tonic List

    /// <summary>
    /// An item is shown when its tonic is available and not a hidden special tonic; in 2D scenes it
    /// must also be purchased. The content height is then fitted to the visible rows.
    /// </summary>
    public void FilterTonicList(bool isScene2D)
    {
        // Kept as a float so the division below is not truncated before rounding up.
        float tonicsAvailable = 0;
 
        TonicManager tonicManager = TonicManager.instance;
        for (int i = 0; i < mTonicLookup.Length; i++)
        {
            Tonic currentTonic = mTonicLookup[i];
            bool isAvailable =  tonicManager.IsTonicAvailable(currentTonic) && (!isScene2D || tonicManager.IsTonicPurchased(currentTonic)) && !tonicManager.IsSpecialTonicAndHidden(currentTonic);

            if(isAvailable)
            {
                mListItems[i].gameObject.SetActive(true);
                tonicsAvailable++;
            }else
            {
                mListItems[i].gameObject.SetActive(false);
            }
        }

        // Example: 7 visible items with 3 per row give ceil(7/3) = 3 rows, so the height is three
        // cells plus two spacings.
        float rows = Mathf.CeilToInt(tonicsAvailable / GridLayout.constraintCount);
        float contentOffset = rows - 1;
        ContentsRectTransform.sizeDelta = new Vector2(ContentsWidth, GridLayout.cellSize.y * rows + GridLayout.spacing.y * contentOffset);

    }

    #endregion

    /// <summary>
    /// Returns false when listTonic is invalid with the equipped tonics. Otherwise the pairwise
    /// check runs only if the selected tonic is valid with the equipped ones, unlocked, purchased
    /// and different from listTonic. isValid only decides whether that check runs; a selected tonic
    /// that fails those checks still yields true.
    /// </summary>
    private bool CheckTonicCompatitibility(Tonic listTonic, Tonic currentSelectedTonic)
    {
        TonicManager tonicManger = TonicManager.instance;

        bool isValid = true;

        if (!tonicManger.CheckTonicCombinationIsValidWithEquipped(listTonic))
        {
            return false;
        }

        if (!tonicManger.CheckTonicCombinationIsValidWithEquipped(currentSelectedTonic))
        {
            isValid = false;
        }

        if (currentSelectedTonic != null)
        {
            isValid = !tonicManger.IsTonicUnlocked(currentSelectedTonic) ? false : isValid;
            isValid = !tonicManger.IsTonicPurchased(currentSelectedTonic) ? false : isValid;
		    if(currentSelectedTonic != listTonic)
		    {
			    if (isValid && !tonicManger.TonicLookup.TonicCompatibility.IsTonicCombinationValid(listTonic, currentSelectedTonic))
			    {
				    return false;
			    }
		    }
        }

        return true;
    }

    public void UpdateAllTonicListInfo(Tonic selectedTonic)
    {
        for (int i = 0; i < mTonicLookup.Length; i++)
        {
            UpdateTonicInfo(mTonicLookup[i], selectedTonic);
        }
    }

    public void SetTonicAsSelectedObject(Tonic tonic)
    {
        // A null tonic selects item 0, even when that item is hidden.
        EventSystem.current.SetSelectedGameObject(mListItems[((tonic == null) ? 0 : mListLookup[tonic])].gameObject); 
    }

    /// <summary>
    /// Returns the first visible item in list order, or null when all items are hidden.
    /// </summary>
    public GameObject GetFirstActiveTonicGameObject()
    {
        for (int i = 0; i < mListItems.Length; i++)
        {
            if(mListItems[i].gameObject.activeInHierarchy)
            {
                return mListItems[i].gameObject;
            }
        }
        return null;
    }

    public void SetScrollSelectedObjectToFirstItem()
    {
        UIScrollController.OverrideSelectedObject(GetFirstActiveTonicGameObject());
    }

    public UITonicListItemController GetListItemOfTonic(Tonic tonic)
    {
        int listIndex = mListLookup[tonic];
        return mListItems[listIndex];
    }

    /// <summary>
    /// Ignored in tutorial mode. When navigation finds no selectable to the left or right, the
    /// search continues past hidden items in list order. If there are none, the current item is
    /// reselected.
    /// </summary>
    public void OnMove(int itemIndex, MoveDirection moveDirection)
    {
        if(mIsTutorial)
        {
            return;
        }

        if (moveDirection == MoveDirection.Left)
        {
            if(mListItems[itemIndex].Selectable.FindSelectableOnLeft() == null)
            {
                //Search for next active item
                for (int i = itemIndex-1; i >= 0; i--)
                {
                    if(mListItems[i].gameObject.activeInHierarchy)
                    {
                        EventSystem.current.SetSelectedGameObject(mListItems[i].gameObject);
                        AKTonicMove.Post(gameObject);
                        return;
                    }
                }
                EventSystem.current.SetSelectedGameObject(mListItems[itemIndex].gameObject);
            }
        }

        if(moveDirection == MoveDirection.Right)
        {
            if (mListItems[itemIndex].Selectable.FindSelectableOnRight() == null)
            {
                //Search for next active item
                for (int i = itemIndex + 1; i < mListItems.Length; i++)
                {
                    if (mListItems[i].gameObject.activeInHierarchy)
                    {
                        EventSystem.current.SetSelectedGameObject(mListItems[i].gameObject);
                        AKTonicMove.Post(gameObject);
                        return;
                    }
                }
                EventSystem.current.SetSelectedGameObject(mListItems[itemIndex].gameObject);
            }
        }

        // The move sound plays only when the selection has left this item, so a blocked move stays
        // silent.
        if(EventSystem.current.currentSelectedGameObject != mListItems[itemIndex].gameObject)
        {
            AKTonicMove.Post(gameObject);
        }
    }

    public void SetInteractable(bool enabled)
    {
        CanvasGroup.interactable = enabled;
        if(enabled)
        {
            // Regaining interaction restores the selection to the last item selected through
            // OnSelectionChange.
            EventSystem.current.SetSelectedGameObject(mListItems[CurrentListItem].gameObject);
        }
    }

    public Tonic GetCurrentTonicFromlist()
    {
        return mTonicLookup[CurrentListItem];
    }

    /// <summary>
    /// Only the first visible item's navigation changes: Explicit in tutorial mode, Automatic
    /// otherwise. GetFirstActiveTonicGameObject must find a visible item.
    /// </summary>
    public void SetTutorialMode(bool enabled)
    {
        mIsTutorial = enabled;
        Selectable selectable = GetFirstActiveTonicGameObject().GetComponent<Selectable>();
        Navigation navigation = selectable.navigation;
        navigation.mode = !mIsTutorial ? Navigation.Mode.Automatic : Navigation.Mode.Explicit;
        selectable.navigation = navigation;
    }

}
