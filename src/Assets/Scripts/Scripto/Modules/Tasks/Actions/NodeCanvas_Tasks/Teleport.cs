/*
 * Moves and rotates an object to match a destination transform, and briefly disables its
 * NavMeshAgent if one is enabled. If the object has an ObjectEventDispatcher, it dispatches an
 * ObjectTeleportedEvent through it. The work happens on the task's first update, after which it
 * ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.AI;

[Name("Teleport")]
[Category("Scriptos")]
public class Teleport : ActionTask
{
    public BBParameter<GameObject> ObjectToTeleport;
    public BBParameter<Transform> Destination;

    private ObjectEventDispatcher mObjectEventDispatcher;

    protected override string info { get { return "Teleport " + ObjectToTeleport + " to " + Destination; } }

    protected override string OnInit()
    {
        mObjectEventDispatcher = ObjectToTeleport.value.GetComponent<ObjectEventDispatcher>();
        return null;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        NavMeshAgent agent = ObjectToTeleport.value.GetComponent<NavMeshAgent>();
        mObjectEventDispatcher = ObjectToTeleport.value.GetComponent<ObjectEventDispatcher>();

        // The agent is disabled around the move so it does not drive the transform meanwhile. It
        // is re-enabled only if it was enabled beforehand.
        bool wasAgentEnabled = false;
        if (agent && agent.enabled)
        {
            wasAgentEnabled = true;
            agent.enabled = false;
        }

        ObjectToTeleport.value.transform.position = Destination.value.position;
        ObjectToTeleport.value.transform.rotation = Destination.value.rotation;

        if (mObjectEventDispatcher)
        {
            // The event is sent before the NavMeshAgent is re-enabled, and carries the
            // destination's position and rotation.
            mObjectEventDispatcher.Dispatch(new ObjectTeleportedEvent(ObjectToTeleport.value, Destination.value.position, Destination.value.rotation));
        }
       
        if (wasAgentEnabled)
        {
            agent.enabled = true;
        }
             
        EndAction();
    }
}
