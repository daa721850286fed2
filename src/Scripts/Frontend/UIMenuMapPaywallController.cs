/// <summary>
/// Paywall map marker. SetPaywallMarker activates it already revealed, or deactivates it.
/// </summary>
public class UIMenuMapPaywallController : UIMenuMapItemController
{
	public int PaywallIndex;

	public void SetPaywallMarker(bool showPaywallMarker)
	{
		base.gameObject.SetActive(showPaywallMarker);
		if (showPaywallMarker)
		{
			MarkerAlreadyRevealed();
		}
	}
}
