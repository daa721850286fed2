/*
 * Abstract PrefabHolder base for doors, holding a hidden prefab reference and a serialized visual
 * instance transform.
 */
using UnityEngine;

public abstract class DoorPrefabHolder : PrefabHolder
{
    [HideInInspector]
    public GameObject DoorVisualPrefabReference;
    
    [SerializeField]
    private Transform mDoorVisualInstance;
}
