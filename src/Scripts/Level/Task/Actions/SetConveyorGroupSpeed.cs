/*
 * Sets the agent ConveyorGroup's speed to the Speed value and ends in the same frame. The info
 * line shows the agent and the speed parameter on the node.
 */
using ParadoxNotion.Design;
using UnityEngine;

[Category("Scriptos"), Name("Set Conveyor Group Speed")]
public class SetConveyorGroupSpeed : NodeCanvas.Framework.ActionTask<ConveyorGroup>
{

    public NodeCanvas.Framework.BBParameter<float> Speed;

    protected override string info
    {
        get
        {
            return string.Format("Set {0} speed to {1}", agentInfo, Speed);
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        agent.SetSpeed(Speed.value);
        EndAction();
    }
}
