/*
 * Graph action that puts the blackboard's Door into the DoorEnableEvent params before the base
 * action dispatches them.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Dispatch Door Enable")]
[Category("Scriptos/Events/2DLevelEvents/Dispatch")]
public class DispatchDoorEnableEvent : DispatchEvent<DoorEnableEvent>
{
    public BBParameter<Door> Door;

    protected override void OnExecute()
    {
        EventParams.Door = Door.value;
        base.OnExecute();
    }
}
