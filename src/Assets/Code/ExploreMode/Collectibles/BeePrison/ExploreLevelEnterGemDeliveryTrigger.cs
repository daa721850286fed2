public class ExploreLevelEnterGemDeliveryTrigger : EventParams
{
    /// <summary>
    /// ExploreGemFollow dereferences this without a check, so it must be set before dispatch.
    /// </summary>
    public BeePrison BeePrison;

    public ExploreLevelEnterGemDeliveryTrigger() { }

    public ExploreLevelEnterGemDeliveryTrigger(BeePrison beePrison)
    {
        BeePrison = beePrison;
    }
}
