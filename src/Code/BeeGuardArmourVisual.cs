using DG.Tweening;
using UnityEngine;

public class BeeGuardArmourVisual : PathBeeSwarm
{
	public HealthArmour Armour;

	// Limit the number of instantiated bees, otherwise collisions blow up when there are too many (~40bees)
	public int MaxInstantiatedBees;
	public TweenParams BeeFromCounterParams;

	// Cache to avoid GC
	protected override void Awake()
	{
		base.Awake();
		// Sizing the list to the cap up front avoids reallocations as bees are added.
		mBees.Capacity = MaxInstantiatedBees;
	}

	public override void Initialise()
	{
		// The starting count is current armour capped at MaxInstantiatedBees. For example, armour
		// 60 with a cap of 30 gives 30 bees.
		InitialBees = GetRequiredBeesCount();
		base.Initialise();
	}

	public void InstantiateAndBringFrom(Vector3 position)
	{
		PoolableGameObject guard = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(BeePrefab, position, Quaternion.identity);

		// Tween From target
		Bee bee = guard.GetComponentWithAssert<Bee>();
		// The bee joins mBees only when its tween ends. Until then it sits in the incoming list.
		BringBee(bee, BeeFromCounterParams);
	}

    public void KillOne()
	{
		if (mBees.Count == 0)
			return;

		// Removes the last settled bee. It does nothing when the swarm is empty.
		DestroyBeeAt(mBees.Count - 1);
	}

	private int GetRequiredBeesCount()
	{
		return Mathf.Min(Armour.CurrentArmour, MaxInstantiatedBees);
	}
}
