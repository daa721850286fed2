using UnityEngine;

/// <summary>
/// Declares no members, so it holds no state.
/// </summary>
public class ArcProjection
{
}
