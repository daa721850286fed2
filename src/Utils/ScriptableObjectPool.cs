/*
 * Pool whose new entries are fresh instances of T made with ScriptableObject.CreateInstance, with
 * an optional reset function passed on to the base pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScriptableObjectPool<T> : Pool<T> where T : ScriptableObject
{
    public ScriptableObjectPool(int poolSize)
        : base(poolSize)
    {
    }

    public ScriptableObjectPool(int poolSize, Action<T> resetFunction)
        : base(poolSize, resetFunction)
    {
    }

    protected override T GetNew()
    {
        return ScriptableObject.CreateInstance(typeof(T)) as T;
    }

    public void RemoveReference(T obj)
    {
        mPool.Remove(obj);
    }
}
