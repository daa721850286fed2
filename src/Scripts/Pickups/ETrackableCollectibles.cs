public enum ETrackableCollectibles
{
    Quills
}
