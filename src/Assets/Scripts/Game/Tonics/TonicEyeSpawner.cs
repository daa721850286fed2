/*
 * Attaches a pooled googly-eyes object to enemies: in Awake to every EnemyController already in
 * the scene except minions, and afterwards to each enemy reported by EnemySpawnedEvent.
 */
using System;
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(TonicPoolableGameObjectTracker))]
public class TonicGooglyEyeSpawner : MonoBehaviour
{
	public ModelHookID HookID;

	private TonicPoolableGameObjectTracker mPoolableGameObjectTracker;

	private void Awake()
	{
		this.mPoolableGameObjectTracker = this.GetComponentWithAssert<TonicPoolableGameObjectTracker>();
		EventDispatcher<EnemySpawnedEvent>.Subscribe(OnEnemySpawnedEvent);
		EnemyController[] array = UnityEngine.Object.FindObjectsOfType<EnemyController>();
		foreach (EnemyController enemyController in array)
		{
			// The as cast yields null for non-minions, so this skips MinionController instances.
			if (!(enemyController as MinionController))
			{
				this.ApplyGooglyEyesToEnemy(enemyController, null);
			}
		}
	}

	private void OnDestroy()
	{
		// Unsubscribes so the dispatcher stops calling this destroyed component.
		EventDispatcher<EnemySpawnedEvent>.Unsubscribe(OnEnemySpawnedEvent);
	}

	private void OnEnemySpawnedEvent(EnemySpawnedEvent eventParams)
	{
		this.ApplyGooglyEyesToEnemy(eventParams.Enemy, eventParams.Holder);
	}

	private void ApplyGooglyEyesToEnemy(EnemyController enemy, EnemyPrefabHolder prefabHolder = null)
	{
		// Enemies whose holder shows depleted armour, or that carry EnemyIgnoreGooglyEyes, get no
		// eyes.
		if (prefabHolder && prefabHolder.InstanceState.ArmourDepleted)
		{
			return;
		}
		if (enemy.GetComponent<EnemyIgnoreGooglyEyes>())
		{
			return;
		}
		PoolableGameObject instance = this.mPoolableGameObjectTracker.GetInstance(true);
		Transform modelHookTransform = enemy.ModelHookLookup.GetModelHookTransform(this.HookID, true);
		// Passing false keeps the instance's local offsets relative to the hook.
		instance.transform.SetParent(modelHookTransform, false);
		instance.GetComponentWithAssert<EnemyGooglyEyes>().ApplyTo(enemy);
	}
}
