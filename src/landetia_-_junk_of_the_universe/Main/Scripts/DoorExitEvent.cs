/// <summary>
/// Event params naming the door being exited; the empty constructor lets dispatch actions assign
/// Door afterwards.
/// </summary>
public class DoorExitEvent : EventParams
{
    public Door Door;

    public DoorExitEvent()
    {}

    public DoorExitEvent(Door door)
    {
        Door = door;
    }
}
