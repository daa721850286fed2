// A singleton template that initialises itself when it is first accessed

public abstract class Singleton<T> where T : class,new()
{
    private static T mInstance;

    /// <summary>
    /// The runtime runs this once, so instance is never null.
    /// </summary>
    static Singleton()
    {
        mInstance = new T();
    }

    public static T instance {get {return mInstance;} }
}
