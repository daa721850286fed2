using UnityEngine;

// A singleton that is found in the scene on demand and may be destroyed, it never creates itself
public abstract class DestroyableMonoBehaviourSingleton<T> : MonoBehaviour where T : DestroyableMonoBehaviourSingleton<T>
{
    /// <summary>
    /// Unity's bool test treats a destroyed object as missing, so a stale reference triggers a
    /// fresh search on the next read; finding none leaves null.
    /// </summary>
    protected static T mInstance;
    protected static bool mExists;
    protected static bool mDoneSearch;
    private static bool mSingletonHasBeenDestroyed;
    private static bool mSupressAssert;

    protected DestroyableMonoBehaviourSingleton()
    {
    }

    //Public accessor for the singleton instance, searches the scene if it hasn't been found yet
    public static T instance
    {
        get
        {
            if (!mInstance)
            {
                var instances = FindObjectsOfType(typeof(T));
                if (instances.Length > 0)
                {
                    mInstance = (T)instances[0];
                    mExists = true;
                }
                mDoneSearch = true;
            }

            return mInstance;
        }
    }

    //This singleton checks if it actually exists or not, this doesn't do the lazy search
    public static bool exists
    {
        get
        {
            // Searches at most once; after that only Awake and OnDestroy change the answer.
            if (!mExists && !mDoneSearch)
            {
                mSupressAssert = true;
                T t = instance;
                mSupressAssert = false;
            }
            return mExists;
        }
    }

    protected virtual void Awake()
    {
        // A second copy removes only its component and leaves its GameObject in place.
        if (mInstance != null && mInstance != this)
        {
            Destroy(this);
        }
        else
        {
            mInstance = (T)this;
            mExists = true;
        }
    }

    protected virtual void OnDestroy()
    {
        if (mInstance == this)
        {
            mSingletonHasBeenDestroyed = true;
            mExists = false;
            mInstance = null;
        }
    }
}
