/// <summary>
/// Runs coroutines for objects that may be disabled or destroyed before the coroutine ends.
/// </summary>
public class CoroutineHelper : MonoBehaviourSingleton<CoroutineHelper>
{
}
