/// <summary>
/// Event parameter type carrying no data; the type itself is the signal.
/// </summary>
public class CreditsHideEvent : EventParams
{
}
