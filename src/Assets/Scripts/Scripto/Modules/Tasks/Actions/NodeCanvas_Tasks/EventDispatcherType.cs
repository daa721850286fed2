/// <summary>
/// Which dispatcher an event task listens on: the global EventDispatcher<T>, or the agent's ObjectEventDispatcher.
/// </summary>
public enum EventDispatcherType
{
    Global,
    Object
}
