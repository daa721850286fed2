using System;

/// <summary>
/// This task waits until it receives an event broadcast.
/// </summary>
/// <typeparam name="T">The class of event to listen to.</typeparam>
public abstract class WaitForEventDispatcherEvent<T> : NodeCanvas.Framework.ActionTask
    where T : EventParams, new()
{
    /// <summary>
    /// Determines which event dispatcher instance this task will listen for events
    /// on.
    /// </summary>
    public EventDispatcherType EventDispatcher;

    private ObjectEventDispatcher mObjectEventDispatcher;
    private global::EventDispatcher<T>.EventCallback mEventCallback;

    protected override string OnInit()
    {
        if (EventDispatcher == EventDispatcherType.Object)
        {
            // Only Object mode uses the agent's dispatcher. Every other mode goes through the
            // static EventDispatcher<T>.
            mObjectEventDispatcher = agent.GetComponent<ObjectEventDispatcher>();
        }

        // One delegate instance is kept so that Unsubscribe in OnStop removes the same callback
        // that was subscribed.
        mEventCallback = new global::EventDispatcher<T>.EventCallback(OnEvent);

        return null;
    }

    protected override void OnExecute()
    {
        if (EventDispatcher == EventDispatcherType.Object)
        {
            mObjectEventDispatcher.Subscribe<T>(mEventCallback);
        }
        else
        {
            global::EventDispatcher<T>.Subscribe(mEventCallback);
        }

        base.OnExecute();
    }

    /// <summary>
    /// Virtual so subclasses can change the reaction. The base version ends on the first event
    /// received.
    /// </summary>
    protected virtual void OnEvent(T ev)
    {
        EndAction();
    }

    /// <summary>
    /// Unsubscribes whenever the task stops, so repeated runs do not stack subscriptions.
    /// </summary>
    protected override void OnStop()
    {
        if (EventDispatcher == EventDispatcherType.Object)
        {
            mObjectEventDispatcher.Unsubscribe(mEventCallback);
        }
        else
        {
            global::EventDispatcher<T>.Unsubscribe(mEventCallback);
        }

        base.OnStop();
    }
}
