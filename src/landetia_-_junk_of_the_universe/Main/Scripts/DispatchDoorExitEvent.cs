/*
 * Graph action that puts the blackboard's Door into the DoorExitEvent params before the base
 * action dispatches them.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Dispatch Door Exit")]
[Category("Scriptos/Events/2DLevelEvents/Dispatch")]
public class DispatchDoorExitEvent : DispatchEvent<DoorExitEvent>
{
    public BBParameter<Door> Door;

    protected override void OnExecute()
    {
        EventParams.Door = Door.value;
        base.OnExecute();
    }
}
