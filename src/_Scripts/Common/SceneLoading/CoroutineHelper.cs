// Runs coroutines for objects that may be disabled or destroyed before the coroutine ends.
public class CoroutineHelper : MonoBehaviourSingleton<CoroutineHelper>
{
}
