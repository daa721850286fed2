/// <summary>
/// Event params naming the door to re-enable; the empty constructor lets dispatch actions assign
/// Door afterwards.
/// </summary>
public class DoorEnableEvent : EventParams
{
    public Door Door;

    public DoorEnableEvent()
    {}

    public DoorEnableEvent(Door door)
    {
        Door = door;
    }
}
