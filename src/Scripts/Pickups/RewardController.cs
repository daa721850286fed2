/*
 * Spawns RewardCount pooled reward pickups, tags each with the current LevelState, and applies a
 * launch impulse. When the Reward allows auto-collect and a pickup is within range, it also
 * schedules a timed callback that collects that pickup for player 0. The two auto-collect lists
 * are kept in step as queues. DoReset and OnDestroy cancel the pending callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardController : MonoBehaviour, IResettable {
    public int RewardCount;
    public float RewardLaunchSpeed = 6;
    public float RewardYLaunchMultiplier = 2.5f;
    /// <summary>
    /// Randomisation of 0.5 with speed 6 gives launch speeds between 3 and 6.
    /// </summary>
    [Range(0, 1)]
    public float LaunchSpeedRandomization = 0;
    
    public Reward Reward;
    public Vector3 RewardOffset;
    public Vector3 RewardRotation;

    private System.Action mAutoCollectAction;
    /// <summary>
    /// Parallel to mAutoCollectPickups: entry k of each list belongs to the same scheduled
    /// collection.
    /// </summary>
    private List<TimedCallbackManager.TimedCallbackData> mAutoCollectCallBackData;
    private List<BasePickup> mAutoCollectPickups;

    private PlayerLogic mPlayerLogic;

    protected virtual void Awake() {
        mAutoCollectCallBackData = new List<TimedCallbackManager.TimedCallbackData>(RewardCount);
        mAutoCollectPickups = new List<BasePickup>(RewardCount);

        // Caches player 0 once; auto-collect always targets this player.
        mPlayerLogic = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0);

        // Caching the delegate lets every scheduling call reuse one instance instead of allocating
        // a new one.
        mAutoCollectAction = AutoCollectCallback;
    }

    protected virtual void SpawnReward() {
        LevelState levelState = MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState;
        for( int i = 0; i < RewardCount; ++i ) {
            SpawnPickup( levelState, i );
        }

    }

    protected virtual BasePickup SpawnPickup( LevelState levelState, int index ) {

        // If the pooled object has no BasePickup, pickup is null and nothing else is set up for
        // it.
        BasePickup pickup = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject( Reward.RewardPrefab, GetInitPosition(),
                                Quaternion.Euler( GetInitRotaion() ) ).GetComponent<BasePickup>();

        if(pickup != null) {

            pickup.PickupData.LevelState = levelState;
            ApplyRewardForce(pickup);

            // AutoCollect?
            if( Reward.AutoCollect ) {
                var pickupPosition = pickup.Dynamic.transform.position;
                // The squared distance to the player is compared directly with
                // AutoCollectMaxDistance.
                if(pickupPosition.SquareDistance(mPlayerLogic.transform.position) <= Reward.AutoCollectMaxDistance) {
                    mAutoCollectPickups.Add(pickup);
                    // Delays grow with the index; for example, a 0.5 start and a 0.2 gap schedule
                    // index 2 at 0.9.
                    mAutoCollectCallBackData.Add(MonoBehaviourSingleton<TimedCallbackManager>.instance.AddUpdateAction(mAutoCollectAction, Reward.AutoCollectStartDelay + index * Reward.AutoCollectBetweenDelay));
                }
            }
        }
        
        return pickup;
    }

    protected virtual void OnDestroy() {
        //Pickups dropped by enemies should not be AutoCollected after their despawn so we cleanup any scheduled AutoCollectActions.
        foreach(var data in mAutoCollectCallBackData) {
            MonoBehaviourSingleton<TimedCallbackManager>.instance.RemoveUpdateAction(data);
        }
    }

    private void AutoCollectCallback() {
        // Always takes the front entries, which assumes callbacks fire in the order they were
        // scheduled.
        mAutoCollectPickups[0].Collect(mPlayerLogic);
        mAutoCollectPickups.RemoveAt(0);
        // The callback removes its own timed entry after collecting, so it runs only once.
        MonoBehaviourSingleton<TimedCallbackManager>.instance.RemoveUpdateAction(mAutoCollectCallBackData[0]);
        mAutoCollectCallBackData.RemoveAt(0);
    }

    protected virtual Vector3 GetInitPosition() {
        return transform.position + RewardOffset;
    }



    protected virtual Vector3 GetInitRotaion() {
        return RewardRotation;
    }

    protected virtual void ApplyRewardForce(BasePickup rewardPickup) {

        // insideUnitCircle has no z part, so the launch lies in the XY plane; Random.Range accepts
        // the larger bound first.
        Vector3 launchDir = (Vector3)Random.insideUnitCircle.normalized * Random.Range(RewardLaunchSpeed, RewardLaunchSpeed - (RewardLaunchSpeed * LaunchSpeedRandomization));
        // Flips any downward part upward and scales it by RewardYLaunchMultiplier.
        launchDir.y = Mathf.Abs(launchDir.y * RewardYLaunchMultiplier);

        // Apply force
        rewardPickup.EnableGravity(true);
        rewardPickup.Rigidbody.AddForce(launchDir, ForceMode.Impulse);
    }

    public virtual void DoReset() {
        // Cancels pending auto-collects and empties both queues together, so they stay in step.
        if(mAutoCollectCallBackData.Count > 0) {
            foreach(var data in mAutoCollectCallBackData) {
                MonoBehaviourSingleton<TimedCallbackManager>.instance.RemoveUpdateAction(data);
            }
            mAutoCollectCallBackData.Clear();
            mAutoCollectPickups.Clear();
        }
    }

}
