/*
 * Sets the agent's own GameObject, not its children, to a fixed layer index chosen in the
 * inspector, and ends at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

public class SetGameObjectLayer : ActionTask<Transform>
{
    [HideInInspector]
    public int Layer;
    protected override string info { get { return "Set " + agentInfo + " layer: " + LayerMask.LayerToName(Layer); } }

    protected override void OnExecute()
    {
        agent.gameObject.layer = Layer;
        EndAction();
    }
}
