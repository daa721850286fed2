/*
 * Event parameter types for the tonic vendor, tonic menu, collectible tracking and tonic
 * discovery; most carry no data, and the rest hold values set by the sender for listeners to read.
 */
using UnityEngine;

public class TonicVendorMenuClosed : EventParams
{
}

public class StartTrackingCollectibleEvent : EventParams
{
	public ETrackableCollectibles mCollectibleType;

	/// <summary>
	/// Leaves mCollectibleType at its default; the other constructor sets it.
	/// </summary>
	public StartTrackingCollectibleEvent()
	{
	}

	public StartTrackingCollectibleEvent(ETrackableCollectibles collectibleType)
	{
		mCollectibleType = collectibleType;
	}
}

public class ActiveTonicsChangedEvent : EventParams
{
	public float NewQuillMultiplier { get; set; }
}

public class OpenTonicMenuContainerEvent : EventParams
{
	public bool EnableBackground { get; set; }

	public bool Tutorial { get; set; }

	public Canvas CanvasToDrawInFrontOf { get; set; }
}

public class CloseTonicMenuContainerEvent : EventParams
{
}

public class CancelTonicMenuContainerEvent : EventParams
{
}

public class AskTonicMenuContainerToCloseEvent : EventParams
{
}

public class AcceptTonicMenuContainerCloseEvent : EventParams
{
}

public class GetTonicMenuNotificationEvent : EventParams
{
}

public class InitTonicNotificationDelegateEvent : EventParams
{
	public IUITonicMenuNotificationDelegate TonicMenuNotificationDelegate { get; set; }
}

public class TonicFoundSequenceEvent : EventParams
{
	public Tonic mTonic;

	/// <summary>
	/// Leaves mTonic null until it is set.
	/// </summary>
	public TonicFoundSequenceEvent()
	{
	}

	public TonicFoundSequenceEvent(Tonic tonic)
	{
		mTonic = tonic;
	}
}
