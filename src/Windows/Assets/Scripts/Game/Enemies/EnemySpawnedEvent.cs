using UnityEngine;

/// <summary>
/// This event is dispatched when an enemy is spawned.
/// 
/// This event is dispatched by:
/// Spawner.
/// </summary>
public class EnemySpawnedEvent : EventParams
{
	public EnemyPrefabHolder Holder;
	public EnemyController Enemy;
}
