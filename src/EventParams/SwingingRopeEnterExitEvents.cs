/// <summary>
/// Empty payloads marking entering and leaving a swinging rope.
/// </summary>
public class EnterSwingingRopeEvent : EventParams
{
}

public class ExitSwingingRopeEvent : EventParams
{
}
