/*
 * Asset holding a plain array of prefab references.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "prefabList.asset", menuName = "Briveria/Prefab List", order = 1000)]
public class PrefabList : ScriptableObject
{
    public GameObject[] data;
}
