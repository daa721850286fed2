/*
 * A butterfly pickup that stays active when collected. Its physics visual is shown from Awake, and
 * DoSpawn does nothing, so Start never hides it. Collecting returns its pooled object, adds
 * PickupData.Value to the save totals and refreshes the HUD counter.
 */
using UnityEngine;

public class ButterflyPickup : BasePickup
{
    public PoolableGameObject PoolableObject;

	protected override bool DisableOnCollect
	{
		get
		{
            return false;
        }
	}

	protected override void Awake()
	{
        base.Awake();

        EnablePhysics();
	}

	public override void DoSpawn()
	{
    
	}

	public override void Collect(PlayerLogic player)
    {
        // The base Collect runs first, so FX, audio and OnPickupCollected fire before the object
        // goes back to the pool.
        base.Collect(player);
        
        if (PoolableObject != null)
        {
            PoolableObject.ReturnToPool();
        }

        // update collection totals
        var sg = MonoBehaviourSingleton<SavegameManager>.instance;
        sg.CollectButterfly(PickupData.Value);

        // update currencies ui
        if (DestroyableMonoBehaviourSingleton<HudController>.exists)
        {
            DestroyableMonoBehaviourSingleton<HudController>.instance.UpdateButterflyCounter(true);
        }
    }
}
