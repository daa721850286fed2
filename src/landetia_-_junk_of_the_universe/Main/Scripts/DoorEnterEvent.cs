/// <summary>
/// Event params naming the door being entered; the empty constructor lets dispatch actions assign
/// Door afterwards.
/// </summary>
public class DoorEnterEvent : EventParams
{
    public Door Door;

    public DoorEnterEvent()
    {}

    public DoorEnterEvent(Door door)
    {
        Door = door;
    }
}
