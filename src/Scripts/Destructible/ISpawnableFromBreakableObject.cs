using UnityEngine;

public interface ISpawnableFromBreakableObject
{
	void InitSpawnable();
	void OnBreakableEnable();
	void OnBreakableDisable(bool isBroken);
	void SpawnFromBreakableObject(Vector3 hitPoint);
}
