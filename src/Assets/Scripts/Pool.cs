/*
 * Keeps a list of objects alongside a parallel free flag for each slot. GetFromPool hands out the
 * first free slot. ReturnToPool finds the object by reference, runs the optional reset function
 * and marks the slot free again. Derived classes supply GetNew, which the constructor calls once
 * for every initial slot. When no slot is free, the pool grows by half its initial size, with a
 * minimum of one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class Pool<T> where T : class
{
    /// <summary>
    /// mPool and mIsPooledFlags always grow together, so index i of the flags describes the object
    /// at index i of the pool.
    /// </summary>
    protected List<T> mPool;
    protected List<bool> mIsPooledFlags;

    // Reset function to call when an object is returned to the pool
    private Action<T> mResetFunction;

    private int mInitialPoolSize;

    // Constructors
    private Pool()
    {
    }

    public Pool(int poolSize)
    {
        mPool = new List<T>(poolSize);
        mIsPooledFlags = new List<bool>(poolSize);

        for (int i = 0; i < poolSize; i++)
        {
            AddNew();
        }

        mInitialPoolSize = poolSize;
    }

    public Pool(int poolSize, Action<T> resetFunction)
        : this(poolSize)
    {
        mResetFunction = resetFunction;
    }

    // Available in pool
    public int GetAvailableInPoolCount()
    {
        int numAvailable = 0;
        for (int i = 0; i < mPool.Count; i++)
        {
            if (mIsPooledFlags[i])
                numAvailable++;
        }

        return numAvailable;
    }


    public T GetFromPool()
    {
        for (int i = 0; i < mPool.Count; i++)
        {
            if (mIsPooledFlags[i])
            {
                mIsPooledFlags[i] = false;
                return mPool[i];
            }
        }

        // Nothing available, so create one on demand (and if possible add a few more for next time)
        int newIndex = mPool.Count;
        // Growth amount: an initial size of 10 adds 5 and returns the first of them at newIndex,
        // while an initial size of 0 or 1 still adds one.
        int addCount = Mathf.Max(mInitialPoolSize >> 1, 1);
        for (int i = 0; i < addCount; i++)
        {
            AddNew();
        }

        // Return
        mIsPooledFlags[newIndex] = false;
        return mPool[newIndex];
    }

    public void ReturnToPool(T pooledObject, bool assertIfMissing = true)
    {
        for (int i = 0; i < mPool.Count; i++)
        {
            // This is a reference comparison; an object that is not in the pool is ignored and its
            // reset function is not run.
            if (mPool[i] == pooledObject)
            {
                if (mResetFunction != null)
                {
                    mResetFunction(pooledObject);
                }

                mIsPooledFlags[i] = true;
                return;
            }
        }
    }

    protected void AddNew()
    {
        T newObj = GetNew();
        mPool.Add(newObj);
        mIsPooledFlags.Add(true);
    }

    protected abstract T GetNew();
}
