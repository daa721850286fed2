/// <summary>
/// Payload-free event parameters type; only its type carries meaning.
/// </summary>
public class TextReloadedEvent : EventParams
{
    public TextReloadedEvent() { }
}
