/*
 * Component holding references to two door prefab holders, A and B, as a pair.
 */
using UnityEngine;

public class DoorPairPrefabHolder : MonoBehaviour
{
    public DoorPrefabHolder DoorAPrefabHolder;
    public DoorPrefabHolder DoorBPrefabHolder;
}
