using System.Collections;

public abstract class UserEngagement
{
    public enum EngagementResult
    {
        Success,
        Failed
    }

    public delegate void EngagementEvent(EngagementResult result);

    public static event EngagementEvent engagementWaitInteraction;
    public static event EngagementEvent engagementWaitBusy;
    public static event EngagementEvent engagementComplete;

    public abstract bool StopUserDiscovery();
    public abstract bool IsBusy();
    public abstract IEnumerator DiscoverMainUser();
    public abstract IEnumerator LoginMainUser();

    protected void TriggerWaitInteractionEvent(EngagementResult result)
    {
        if (engagementWaitInteraction != null)
            engagementWaitInteraction(result);
    }

    protected void TriggerWaitBusyEvent(EngagementResult result)
    {
        if (engagementWaitBusy != null)
            engagementWaitBusy(result);
    }

    protected void TriggerEngagementCompleteEvent(EngagementResult result)
    {
        if (engagementComplete != null)
            engagementComplete(result);
    }
}
