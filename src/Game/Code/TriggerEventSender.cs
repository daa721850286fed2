/*
 * Forwards this object's trigger enter and exit callbacks to receiver components, passing itself
 * typed as the concrete subclass TSender.
 */
using UnityEngine;

// Send trigger events to any attached receivers.
public abstract class TriggerEventSender<TSender, TReceiver> : MonoBehaviour where TSender : TriggerEventSender<TSender, TReceiver>
    where TReceiver : Component, ITriggerEventReceiver<TSender, TReceiver>
{
    public TReceiver[] Receivers = new TReceiver[] { };

    protected virtual void Awake()
    {
        Collider = this.GetComponentWithAssert<Collider>();
        // An array filled in the inspector is kept; only an empty one is replaced by receivers
        // found through the parent chain.
        if (Receivers.Length == 0)
        {
            Receivers = this.GetComponentsInParentWithAssert<TReceiver>();
        }
    }

    public Collider Collider { get; private set; }

    private void OnTriggerEnter(Collider collider)
    {
        for (int a = 0; a < Receivers.Length; a++)
        {
            // this as TSender is null if the subclass did not pass its own type as TSender.
            Receivers[a].OnTriggerEnterEvent(collider, this as TSender);
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        for (int a = 0; a < Receivers.Length; a++)
        {
            Receivers[a].OnTriggerExitEvent(collider, this as TSender);
        }
    }
}
