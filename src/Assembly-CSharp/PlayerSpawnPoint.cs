/*
 * Exposes the required SpawnPoint component through a replaceable singleton, caching it in Awake
 * after the base singleton setup.
 */
using UnityEngine;

[RequireComponent(typeof(SpawnPoint))]
public class PlayerSpawnPoint : ReplaceableDestroyableMonoBehaviourSingleton<PlayerSpawnPoint>
{
	public SpawnPoint              SpawnPoint
    {
        get;
        private set;
    }
    public float SpawnEffectDuration = 3.0f;

    protected override void Awake()
    {
		base.Awake();
        this.SpawnPoint = this.GetComponentWithAssert<SpawnPoint>();
    }

// END PlayerSpawnPoint
}
