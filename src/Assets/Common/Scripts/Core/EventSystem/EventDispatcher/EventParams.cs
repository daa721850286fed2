/// <summary>
/// Base of every event object sent through EventDispatcher<T> and ObjectEventDispatcher.
/// </summary>
public class EventParams
{
}
