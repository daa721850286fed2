/// <summary>
/// Data-less event that makes a subscribed pause menu pause, unless it already has.
/// </summary>
public class PauseMenuRequestPauseEvent : EventParams
{
}
