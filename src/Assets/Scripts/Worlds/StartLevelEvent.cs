/// <summary>
/// Event with no data of its own; LevelEntranceTracker waits for it before building its warp
/// lookup.
/// </summary>
public class StartLevelEvent : EventParams
{
    public static StartLevelEvent DefaultParams;
}
