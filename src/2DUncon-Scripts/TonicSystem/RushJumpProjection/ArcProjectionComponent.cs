using UnityEngine;

/// <summary>
/// Declares no members or Unity callbacks.
/// </summary>
public class ArcProjectionComponent : MonoBehaviour
{
}
