using UnityEngine;

public abstract class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviourSingleton<T>
{
    //Public accessor for the singleton instance. If the singleton object doesn't exist yet when this is called it will be created and initialised (Called on the main game thread!!!)
    public static T instance
    {
        get
        {
            // Once the registered instance is destroyed this stays null for the rest of the run,
            // so teardown code reading instance cannot spawn a new object.
            if (mApplicationIsQuitting)
				return null;

            if (!mInstance)
			{
                var instances = FindObjectsOfType(typeof(T));
                if (instances.Length > 0)
                {
                    mInstance = (T)instances[0];
                    mExists = true;
                }
                else
                {
                    // Set while exists runs, so that check never creates an object; it also blocks
                    // nested creation while AddComponent runs.
                    if (!mSupressInstantiation)
                    {
                        mSupressInstantiation = true;

                        GameObject obj = new GameObject(typeof(T).Name);
                        obj.AddComponent<T>(); // the AddComponent calls Awake and hence Initialise
                        
                        mSupressInstantiation = false;
                    }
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
            if (!mExists && !mDoneSearch)
            {
                mSupressInstantiation = true;
                T t = instance;
                mSupressInstantiation = false;
            }
            return mExists;
        }
    }

    private static T mInstance;
    private static bool mExists;
    private static bool mApplicationIsQuitting;
    private static bool mDoneSearch;
    private static bool mSupressInstantiation;

    protected MonoBehaviourSingleton()
    {
    }
    
    protected virtual void Awake()
    {
        // Extra copies remove only their component; the first one registered wins.
        if (mInstance != null && mInstance != this)
        {
            Destroy(this);
        }
        else
        {
            mInstance = (T)this;
            mExists = true;
            mDoneSearch = true;
            // DontDestroyOnLoad applies only to root objects, so a child singleton lives and dies
            // with its scene.
            if (transform.root == transform)
            {
                DontDestroyOnLoad(mInstance);
            }
        }
    }
    
    protected virtual void OnDestroy()
    {
        //We can assume instance is this
        if (mInstance == this)
        {
            mApplicationIsQuitting = true;
            mExists = false;
            mInstance = null;
        }
    }
}
