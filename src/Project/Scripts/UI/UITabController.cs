/*
 * Moves a highlight across a list of tab items one step per button press, wrapping at both ends
 * and passing over tabs whose Active flag is false. SetSelectedTab repaints the old and new tab
 * and stores the index, and TabDelegate hears of a change only once an active tab is reached.
 * Input is ignored while a message box is shown, because the dispatcher events disable the
 * component and so stop Update.
 */
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class UITabController : UIViewController
{
	private int mTabIndex = 0;
	[SerializeField]
	public IUITabSelectionDelegate TabDelegate;
	public List<UITabItemController> UITabs = new List<UITabItemController>();
	public AK.Wwise.Event AKTabLeft;
	public AK.Wwise.Event AKTabRight;
	
	protected override void Awake()
	{
		base.Awake();

		for (int i = 0; i < UITabs.Count; i++)
		{
			UpdateTabDisplayUnselected(i);
		}
		EventDispatcher<MessageBoxShownEvent>.Subscribe(MessageBoxShown);
		EventDispatcher<MessageBoxHiddenEvent>.Subscribe(MessageBoxHidden);
	}

	private void OnDestroy()
	{
		EventDispatcher<MessageBoxShownEvent>.Unsubscribe(MessageBoxShown);
		EventDispatcher<MessageBoxHiddenEvent>.Unsubscribe(MessageBoxHidden);
	}

	private void Update()
	{
		Player input = SystemManager.instance.GetInput(PlayerType.AnyInput);

		if (input.GetButtonDown(70))
		{
			ChangeTab(1);
			AKTabRight.Post(gameObject);
		}
		else if (input.GetButtonDown(69))
		{
			ChangeTab(-1);
			AKTabLeft.Post(gameObject);
		}
	}

	private void ChangeTab(int val)
	{
		int newIndex = mTabIndex + val;
		// The wrap assumes a step of one: with 4 tabs, index 3 + 1 = 4 wraps to 0, and 0 - 1 = -1
		// passes this check and becomes 3 on the next line.
		newIndex = (newIndex < UITabs.Count) ? newIndex : 0;
		newIndex = (newIndex >= 0) ? newIndex : (UITabs.Count - 1);

		SetSelectedTab(newIndex);
		if (UITabs[newIndex].Active)
		{
			TabDelegate.OnTabChange(mTabIndex);
		}
		else
		{
			// An inactive tab is still drawn selected briefly, then the same step is repeated from
			// it, so inactive tabs are passed over in the direction of travel.
			ChangeTab(val);
		}
		
	}

	public void SetSelectedTab(int newIndex)
	{
		// Unselecting before selecting means passing the current index leaves that tab selected.
		UpdateTabDisplayUnselected(mTabIndex);
		UpdateTabDisplaySelected(newIndex);
		mTabIndex = newIndex;
	}

	public void SetInitialTab(int tabIndex)
	{
		SetSelectedTab(tabIndex);

		if (UITabs[mTabIndex].Active)
		{
			TabDelegate.OnTabChange(mTabIndex);
		}
		else
		{
			ChangeTab(1);
		}
	}

	public void SetTabNotificationImages(int tabIndex, int notificationCount)
	{
		UITabs[tabIndex].SetTabNotificationImage(notificationCount);
	}

	private void UpdateTabDisplaySelected(int index)
	{
		UITabs[index].SetTabAsSelected();
	}

	private void UpdateTabDisplayUnselected(int index)
	{
		UITabs[index].SetTabAsUnselected();
	}

	private void MessageBoxShown(MessageBoxShownEvent ev)
	{
		this.enabled = false;
	}

	private void MessageBoxHidden(MessageBoxHiddenEvent ev)
	{
		this.enabled = true;
	}
}
