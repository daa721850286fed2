/*
 * Event data carrying the broken instance and a spawned prefab.
 */
using UnityEngine;

public class ObjectBrokenEvent : EventParams
{
	public GameObject BrokenInstance;
	public GameObject SpawnedPrefab;
}
