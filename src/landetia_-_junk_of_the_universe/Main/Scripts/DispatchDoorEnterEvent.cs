/*
 * Graph action that puts the blackboard's Door into the DoorEnterEvent params before the base
 * action dispatches them.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Dispatch Door Enter")]
[Category("Scriptos/Events/2DLevelEvents/Dispatch")]
public class DispatchDoorEnterEvent : DispatchEvent<DoorEnterEvent>
{
    public BBParameter<Door> Door;

    protected override void OnExecute()
    {
        EventParams.Door = Door.value;
        base.OnExecute();
    }
}
