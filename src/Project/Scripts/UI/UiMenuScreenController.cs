using UnityEngine;
using UnityEngine.EventSystems;

public class UiMenuScreenController : UiMenuScreenControllerBase
{
	public AK.Wwise.Event AKSelectionChange;

	protected int mNotificationCount;
	protected bool mPlayAKSelectEvent;

	public virtual int NotificationCount
	{
		get { return mNotificationCount; }
	}

	public virtual void PrepareScreenData()
	{
	}

	public override void ShowScreen(bool isNavigationForward)
	{
		mPlayAKSelectEvent = false;
		base.ShowScreen(isNavigationForward);
	}

	public void OnMenuScreenItemSelected()
	{
		if (EventSystem.current && EventSystem.current.currentSelectedGameObject != null)
		{
			if (mPlayAKSelectEvent && AKSelectionChange != null)
			{
				AKSelectionChange.Post(gameObject);
			}

			mPlayAKSelectEvent = true;
		}
	}
}
