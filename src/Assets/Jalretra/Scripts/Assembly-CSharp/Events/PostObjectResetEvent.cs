/// <summary>
/// An event type that carries no data; the type alone is the message.
/// </summary>
public class PostObjectResetEvent : EventParams { }
