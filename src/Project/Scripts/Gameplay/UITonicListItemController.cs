/*
 * A list entry for one tonic that adds a price, a state icon, equipped and inactive icons, and
 * slot dimming to a menu item. While selected, it polls input every frame and asks its delegate to
 * remove the tonic. Move events are forwarded to the delegate along with the item's index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Rewired;

public class UITonicListItemController : UIMenuListItemController, IDeselectHandler, IMoveHandler
{
    public IUITonicListSelectionDelegate tonicSelectDelegate;

    public UITextController ItemPrice;
    public UIImageController IconState;
    public UIImageController EquippedIcon;
    public UIImageController InactiveIcon;
    public Transform MessageBoxPositionLeft;
    public Transform MessageBoxPositionRight;


    private RectTransform mStateRectTransform;

    public CanvasGroup TonicInfoGroup;
    protected bool mSelected = false;

    public override void Awake()
    {
        base.Awake();

        mStateRectTransform = IconState.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Polls the any-input player only while this item holds selection, set in OnSelect and cleared
    /// in OnDeselect, so only the selected item reacts to the button.
    /// </summary>
    void Update()
    {
        if(mSelected)
        {
            Player player = SystemManager.instance.GetInput(PlayerType.AnyInput);

            bool remove = player.GetButtonDown(84);

            if (remove)
            {
                tonicSelectDelegate.OnTonicSelectionRemove(mIndex);
            }
        }
    }

    /// <summary>
    /// A null state sprite hides the state icon, and a price of -1 hides the price. The price field
    /// is optional, and the format groups digits, so 1500 shows as 1,500 under an English culture.
    /// </summary>
    public void SetItem( int index, Sprite iconData, string nameData, Sprite iconState, int itemPrice)
    {
        SetItem(index, iconData, nameData);

        IconState.TheSprite = iconState;
        IconState.Visible = iconState != null;

        if(ItemPrice)
        {
            ItemPrice.Text = string.Format("{0:#,##0.##}", itemPrice);
            ItemPrice.Visible = itemPrice != -1;
        }
    }

    public void SetEquippedIcon(bool enabled)
    {
        EquippedIcon.Visible = enabled;
    }

    public void SetIconStateSize(Vector2 iconSize)
    {
        mStateRectTransform.sizeDelta = iconSize;
    }

    public void SetSlotInfoAsActive(bool enabled)
    {
        if(TonicInfoGroup != null)
        {
            // Inactive slots are dimmed to half alpha rather than hidden.
            TonicInfoGroup.alpha = enabled ? 1.0f : 0.5f;
        }
    }

    public void SetInactiveIconOn(bool enabled)
    {
        if (InactiveIcon != null)
        {
            InactiveIcon.Visible = enabled;
        }
    }

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
        mSelected = true;
        
    }

    public void OnDeselect(BaseEventData eventData)
    {
        mSelected = false;
    }

    public void OnMove(AxisEventData eventData)
    {
        tonicSelectDelegate.OnMove(mIndex, eventData.moveDir);
    }
}
