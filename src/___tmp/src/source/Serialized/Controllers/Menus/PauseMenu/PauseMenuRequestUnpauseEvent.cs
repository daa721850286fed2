/// <summary>
/// Data-less event that makes a subscribed pause menu unpause if it is paused.
/// </summary>
public class PauseMenuRequestUnpauseEvent : EventParams
{
}
