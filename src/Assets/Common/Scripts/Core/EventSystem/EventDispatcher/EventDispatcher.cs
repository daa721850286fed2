using System.Collections.Generic;

/// <summary>
/// Global events: anyone can subscribe to an event type and anyone can dispatch one to every subscriber.
/// </summary>
public static class EventDispatcher<T> where T : EventParams
{
    public delegate void EventCallback(T eventParams);

    private static readonly List<EventCallback> mSubscribers = new List<EventCallback>();

    public static void Subscribe(EventCallback callback)
    {
        if (callback == null || mSubscribers.Contains(callback))
        {
            return;
        }

        mSubscribers.Add(callback);
    }

    public static void Unsubscribe(EventCallback callback)
    {
        if (callback == null)
        {
            return;
        }

        mSubscribers.Remove(callback);
    }

    public static void Dispatch()
    {
        Dispatch(System.Activator.CreateInstance<T>());
    }

    public static void Dispatch(T eventParams)
    {
        if (mSubscribers.Count == 0)
        {
            return;
        }

        // Subscribers may subscribe or unsubscribe while being told; those removed meanwhile are not called.
        EventCallback[] callbacks = mSubscribers.ToArray();
        for (int i = 0; i < callbacks.Length; i++)
        {
            if (mSubscribers.Contains(callbacks[i]))
            {
                callbacks[i](eventParams);
            }
        }
    }
}
