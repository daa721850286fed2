using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIMenuListItemController : MonoBehaviour, ISelectHandler, ISubmitHandler, ICancelHandler
{
	public IUIListSelectionDelegate selectDelegate;

	public Image ItemIcon;
	public UITextController ItemName;
	public GameObject NotificationIcon;

	protected int mIndex;

	public Selectable Selectable { get; private set; }

	public virtual void Awake()
	{
		Selectable = GetComponent<Selectable>();
	}

	public void SetItem(int index, Sprite iconData, string nameData = null)
	{
		mIndex = index;

		if (ItemIcon)
		{
			ItemIcon.sprite = iconData;
			ItemIcon.enabled = iconData != null;
		}

		if (ItemName && nameData != null)
		{
			ItemName.Text = nameData;
		}
	}

	public void SetIconSize(Vector2 iconSize)
	{
		if (ItemIcon)
		{
			ItemIcon.rectTransform.sizeDelta = iconSize;
		}
	}

	public void SetNotificationVisible(bool visible)
	{
		if (NotificationIcon)
		{
			NotificationIcon.SetActive(visible);
		}
	}

	public virtual void OnSelect(BaseEventData eventData)
	{
		if (selectDelegate != null)
		{
			selectDelegate.OnSelectionChange(mIndex);
		}
	}

	public void OnSubmit(BaseEventData eventData)
	{
		if (selectDelegate != null)
		{
			selectDelegate.OnSelectionSubmit(mIndex);
		}
	}

	public void OnCancel(BaseEventData eventData)
	{
		if (selectDelegate != null)
		{
			selectDelegate.OnSelectionCancel();
		}
	}
}
