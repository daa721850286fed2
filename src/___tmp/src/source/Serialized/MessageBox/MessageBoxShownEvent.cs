/// <summary>
/// Data-less event the message box dispatches at the start of every Show call.
/// </summary>
public class MessageBoxShownEvent : EventParams
{
}
