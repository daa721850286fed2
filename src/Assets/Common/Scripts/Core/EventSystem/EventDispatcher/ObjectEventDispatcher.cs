using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Events of one object: the same as EventDispatcher<T>, but subscribers only hear what is dispatched on this object.
/// </summary>
public class ObjectEventDispatcher : MonoBehaviour
{
    private readonly Dictionary<Type, List<Delegate>> mSubscribers = new Dictionary<Type, List<Delegate>>();

    public void Subscribe<T>(EventDispatcher<T>.EventCallback callback) where T : EventParams
    {
        if (callback == null)
        {
            return;
        }

        List<Delegate> callbacks;
        if (!mSubscribers.TryGetValue(typeof(T), out callbacks))
        {
            callbacks = new List<Delegate>();
            mSubscribers.Add(typeof(T), callbacks);
        }

        if (!callbacks.Contains(callback))
        {
            callbacks.Add(callback);
        }
    }

    public void Unsubscribe<T>(EventDispatcher<T>.EventCallback callback) where T : EventParams
    {
        List<Delegate> callbacks;
        if (callback != null && mSubscribers.TryGetValue(typeof(T), out callbacks))
        {
            callbacks.Remove(callback);
        }
    }

    public void Dispatch<T>() where T : EventParams, new()
    {
        Dispatch(new T());
    }

    public void Dispatch<T>(T eventParams) where T : EventParams
    {
        List<Delegate> callbacks;
        if (!mSubscribers.TryGetValue(typeof(T), out callbacks) || callbacks.Count == 0)
        {
            return;
        }

        // Subscribers may subscribe or unsubscribe while being told; those removed meanwhile are not called.
        Delegate[] toCall = callbacks.ToArray();
        for (int i = 0; i < toCall.Length; i++)
        {
            if (callbacks.Contains(toCall[i]))
            {
                ((EventDispatcher<T>.EventCallback)toCall[i])(eventParams);
            }
        }
    }
}
