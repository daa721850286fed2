/// <summary>
/// Data-less event the message box dispatches once its view has finished hiding.
/// </summary>
public class MessageBoxHiddenEvent : EventParams
{
}
