/*
 * Shows a tab's selected state and notification marker by switching two images between alpha 1 and
 * 0.
 */
using UnityEngine;

public class UITabItemController : MonoBehaviour
{
	public UIImageController TabSelectImage;
	public UIImageController TabNotificationImage;
	public bool Active = false;

	public void SetTabAsSelected()
	{
		TabSelectImage.Alpha = 1f;
	}

	public void SetTabAsUnselected()
	{
		TabSelectImage.Alpha = 0f;
	}

	public void SetTabNotificationImage(int notificationCount)
	{
		// Zero or negative counts hide the marker.
		TabNotificationImage.Alpha = (notificationCount <= 0) ? 0 : 1;
	}
}
