/// <summary>
/// Event payload carrying a PaywallUnlockHelper, with an empty constructor for default creation.
/// </summary>
public class OverworldTrowzerEnabledEvent : EventParams
{
    public PaywallUnlockHelper PaywallUnlockHelper;

    public OverworldTrowzerEnabledEvent() { }

    public OverworldTrowzerEnabledEvent(PaywallUnlockHelper paywallUnlockHelper)
    {
        PaywallUnlockHelper = paywallUnlockHelper;
    }
}
