/*
 * Status effect that, on activation, spawns a quill-loss object near the player and removes a
 * random number of quills from the player's count, never more than the player holds.
 */
using UnityEngine;

public class PlayerDropQuills : PlayerStatusEffect
{
	public PlayerDropQuills(StatusEffectData data) : base(data)
	{
	}
	
	public override bool Activate(StatusEffects owner, Attack.AttackHitInfo? hitInfo)
	{
		if (!base.Activate(owner, hitInfo))
		{
			return false;
		}
		
		// Get the number of quills the player will lose.
		int quillsPerPoint = (int)mPlayerLogic.gameObject.GetComponentInChildrenWithAssert<PlayerCollectibleController>().valuePerCollection;
		QuillsLoss quillsLoss = ((PlayerDropQuillsData)mBaseData).QuillsLossPrefab.Spawn();
		quillsLoss.transform.position = mPlayerLogic.transform.TransformPoint(((PlayerDropQuillsData)mBaseData).Offset);
		// The integer Random.Range excludes its maximum, hence the +1; for example, 10 quills per
		// point with min 1 and max 3 picks a value from 10 to 30.
		quillsLoss.NumberOfQuillsToLose = Mathf.RoundToInt(
			Mathf.Min(
				quillsPerPoint * ((PlayerDropQuillsData)mBaseData).QuillsDroppedMax, 
				Random.Range(((PlayerDropQuillsData)mBaseData).QuillsDroppedMin * quillsPerPoint, quillsPerPoint * ((PlayerDropQuillsData)mBaseData).QuillsDroppedMax + 1)));
		
		// Calculate the number of quills the player has.
		int num = (int)MonoBehaviourSingleton<SavegameManager>.instance.savegamePlayer.stats.collectibles;
		// The loss is clamped to the saved collectible total, so no more than that total is
		// removed.
		if (num < quillsLoss.NumberOfQuillsToLose)
		{
			// Subtract the points.
			quillsLoss.NumberOfQuillsToLose = num;
			MonoBehaviourSingleton<PersistentUIViewController>.instance.CollectibleController.AddCollectibles(-num);
		}
		else
		{
			// Subtract the points.
			MonoBehaviourSingleton<PersistentUIViewController>.instance.CollectibleController.AddCollectibles(-quillsLoss.NumberOfQuillsToLose);
		}

		return true;
	}
}
