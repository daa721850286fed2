/*
 * Spawns a burst of quill pickups when the player loses quills, and deducts them from the HUD and,
 * outside 2D scenes, from the save data. The drop is capped by the quills the player holds: in 2D
 * scenes the count collected through PickupManager, otherwise the savegame's total quill count.
 */
using UnityEngine;

public class QuillDropper : MonoBehaviour
{
	public GameObject	DropPrefabOW;
	public GameObject	DropPrefab2D;
	public Vector3		Offset;

	private static readonly int sMaxQuills = 20;



	public void Drop( int amount )
	{
		int maxQuills	= DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D ? DestroyableMonoBehaviourSingleton<PickupManager>.instance.GetAmountCollected( PickupType.Quill ) : MonoBehaviourSingleton<SavegameManager>.instance.GetAllQuillCount();
		// Example: asking to drop 35 while holding 30 drops 30; a negative amount becomes 0 and
		// nothing is spawned.
		amount			= Mathf.Clamp( amount, 0, maxQuills );
		if( amount > 0 )
		{
			// Both prefabs are set inactive before the pool call, and the pooled object is
			// activated only at the end, after its RewardCount is set.
			DropPrefab2D.SetActive( false );
			DropPrefabOW.SetActive( false );
			PoolableGameObject pooledGameObject = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject( DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D ? DropPrefab2D : DropPrefabOW, transform.position + Offset, Quaternion.identity, Vector3.one, null, false, false );
			// The burst shows at most 20 quills even when more are removed: dropping 30 spawns 20
			// but still deducts 30.
			pooledGameObject.GetComponentWithAssert<RewardBurstController>().RewardCount = Mathf.Min( amount, sMaxQuills );
			if( DestroyableMonoBehaviourSingleton<HudController>.exists )
				DestroyableMonoBehaviourSingleton<HudController>.instance.RemoveQuillie( amount );
			if( !DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D )
				MonoBehaviourSingleton<SavegameManager>.instance.DropOverworldQuills( amount );
			pooledGameObject.gameObject.SetActive( true );
		}
	}
}
