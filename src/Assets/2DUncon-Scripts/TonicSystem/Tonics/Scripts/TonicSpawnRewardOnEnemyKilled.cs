/*
 * On every EnemyKilledEvent, takes an inactive pooled instance from the tracker and places it at
 * the enemy's main transform plus Offset. It then sets its reward count from the enemy's
 * RewardMultiplier and activates it.
 */
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(TonicPoolableGameObjectTracker))]
public class TonicSpawnRewardOnEnemyKilled : MonoBehaviour
{
    public Vector3 Offset;
    public int BaseAmount;
    public int MinimunAmount = 1;

    private TonicPoolableGameObjectTracker mPoolableGameObjectTracker;

    private void Awake()
    {
        mPoolableGameObjectTracker = this.GetComponentWithAssert<TonicPoolableGameObjectTracker>();

        EventDispatcher<EnemyKilledEvent>.Subscribe(OnEnemyKilledEvent);
    }

    private void OnDestroy()
    {
        EventDispatcher<EnemyKilledEvent>.Unsubscribe(OnEnemyKilledEvent);
    }

    private void OnEnemyKilledEvent(EnemyKilledEvent eventParams)
    {
        EnemyController enemyController = eventParams.Enemy;

        // Fetched inactive so position and reward count are set before it becomes active.
        PoolableGameObject instance = mPoolableGameObjectTracker.GetInstance(false);
        instance.transform.position = enemyController.EnemyMain.transform.position + Offset;

        RewardController rewardController = instance.GetComponentWithAssert<RewardController>();
        RewardMultiplier rewardMultiplier = enemyController.GetComponentWithAssert<RewardMultiplier>();

        // The product is truncated and floored at MinimunAmount. For example, 1.5 × 3 = 4.5 gives
        // 4, and 0.1 × 3 gives 0, which is raised to 1.
        rewardController.RewardCount = Mathf.Max((int)(rewardMultiplier.Multiplier * BaseAmount), MinimunAmount);

        instance.gameObject.SetActive(true);
    }
}
