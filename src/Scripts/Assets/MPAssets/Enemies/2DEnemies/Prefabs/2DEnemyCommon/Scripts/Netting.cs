using UnityEngine;

/// <summary>
/// Marker component. NettingTracker only tracks trigger colliders that carry it.
/// </summary>
public class Netting : MonoBehaviour 
{
    //! just a tag for now
}
