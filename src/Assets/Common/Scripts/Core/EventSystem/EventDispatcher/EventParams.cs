// Base of every event object sent through EventDispatcher<T> and ObjectEventDispatcher.
public class EventParams
{
}
