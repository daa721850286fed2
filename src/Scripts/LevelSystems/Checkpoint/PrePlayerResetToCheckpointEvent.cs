/// <summary>
/// Carries no data; listeners react to the event type alone.
/// </summary>
public class PrePlayerResetToCheckpointEvent : EventParams
{
}
