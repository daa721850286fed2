using UnityEngine;

/// <summary>
/// This event is dispatched when an enemy is killed.
/// 
/// This event is dispatched by:
/// EnemyController
/// </summary>
public class EnemyKilledEvent : EventParams
{
	/// <summary>
	/// EnemyController sets this once in Awake and reuses the instance.
	/// </summary>
	public EnemyController Enemy;
}
