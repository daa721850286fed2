/// <summary>
/// Empty base passing the concrete menu type T on to DestroyableMonoBehaviourSingleton.
/// </summary>
public abstract class DebugMenuBase<T> : DestroyableMonoBehaviourSingleton<T> where T : DestroyableMonoBehaviourSingleton<T>
{
}
