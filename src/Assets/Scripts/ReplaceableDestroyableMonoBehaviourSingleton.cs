using UnityEngine;

// A DestroyableMonoBehaviourSingleton that supports being given something to replace it when its disabled automatically and even before its first run if configured to run OnEnable in editor
public abstract class ReplaceableDestroyableMonoBehaviourSingleton<T> : DestroyableMonoBehaviourSingleton<T> where T : ReplaceableDestroyableMonoBehaviourSingleton<T>
{
    // We want these to search for a replacement before when the singleton top level class is loaded to ensure that the instance first returned is correct (as oppose to when they are fully instantiated). We can do this because Resources object contents are always loaded (In editor and in build). The top level class instance is auto run by Unity so no singleton users can access it until Unity has fully loaded this class (so no actual bit of unity needed).
    static ReplaceableDestroyableMonoBehaviourSingleton()
    {
        // Marks the search done so exists never scans the scene; it reports only what Awake,
        // OnEnable and OnDisable registered.
        DestroyableMonoBehaviourSingleton<T>.mDoneSearch = true;
    }

    protected ReplaceableDestroyableMonoBehaviourSingleton()
    {
    }

    protected virtual void OnDisable()
    {
        // While paused, enabling or disabling leaves the registration untouched.
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        //We can assume instance is this
        if (instance == this)
        {
            mExists = false;
            mInstance = null;
        }
    }

    protected virtual void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        // The copy enabled most recently takes over as instance.
        if (instance != this)
        {
            mExists = true;
            mInstance = (T)this;
        }
    }
}
