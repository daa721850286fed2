/// <summary>
/// Empty MonoBehaviour; only its presence on an object can matter.
/// </summary>
public class IgnoreDeactivatedOnStartTracker : UnityEngine.MonoBehaviour
{
}
