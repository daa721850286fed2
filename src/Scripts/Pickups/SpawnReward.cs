/*
 * Reveals a hidden reward on demand. Start records the reward's starting pose, optionally hides it
 * and registers it so it does not spawn on its own, and chooses the object whose transform counts
 * as dynamic. EnableReward places the reward, then spawns it as a pickup or simply activates it,
 * plays the effect and starts the FSM. Collected pickups are never respawned.
 */
using UnityEngine;

public class SpawnReward : MonoBehaviour, IResettable {
    public GameObject RewardToEnable;
    public NodeCanvas.StateMachines.FSMOwner RewardFSM;
    public GameObject SpawnRewardFX;
    public bool DisableRewardOnReset = true;
    [HideInInspector] public GameObject DynamicTransform;

    private BasePickup mRewardPickup;
    private bool mRewardIsPickup;

    private Vector3 mRewardStartPosition;
    private Quaternion mRewardStartRotation;

    void Start () {
        if( !RewardToEnable ) {
            // With no reward assigned, the component turns itself off, and every public method
            // returns early.
            enabled = false;
            return;
        }

        mRewardPickup = RewardToEnable.GetComponent<BasePickup>();
        mRewardIsPickup = mRewardPickup != null;

        mRewardStartPosition = RewardToEnable.transform.position;
        mRewardStartRotation = RewardToEnable.transform.rotation;
        
        if(DisableRewardOnReset) {
            RewardToEnable.SetActive( false );
            if(mRewardPickup) {
                // Registering the prevention keeps the hidden pickup from appearing through the
                // normal pickup spawn path.
                mRewardPickup.RegisterPreventSpawn();
            }
        }

        if( mRewardPickup ) {
            DynamicTransform = mRewardPickup.Dynamic;
            mRewardPickup.OnAttractedByMagnetCallback += OnAttractedByMagnet;
        } else {
            DynamicTransform = RewardToEnable;
        }

        // Refreshes the cache's start state after the reward has been hidden, so that state is
        // what resets go back to.
        GameObjectDataCache dataCache = RewardToEnable.GetComponent<GameObjectDataCache>();
        if(dataCache) {
            dataCache.UpdateStartState();
        }
    }

    void OnDestroy() {
        if(mRewardPickup) {
            mRewardPickup.OnAttractedByMagnetCallback -= OnAttractedByMagnet;
        }
    }

    void OnAttractedByMagnet( BasePickup pickup ) {
        if( RewardFSM ) {
            RewardFSM.enabled = false;
            // Stops the FSM and restores the starting rotation once a magnet starts pulling the
            // reward.
            RewardToEnable.transform.rotation = mRewardStartRotation;
        }
    }

    public void DoReset() {
        if( !RewardToEnable ) {
            return;
        }

        if(DisableRewardOnReset) {
            // Only hides the reward; its position is reset the next time EnableReward runs.
            RewardToEnable.SetActive( false );
        }
    }

    // Enable the reward at the position it was already at
    public void EnableReward() {
        EnableReward(mRewardStartPosition);
    }

    // Enables the reward being spawned at the passed in position
    public void EnableReward(Vector3 spawnPosition) {

        if( !RewardToEnable ) {
            return;
        }

        // The position is set before the collected check, so even a collected pickup is moved.
        RewardToEnable.transform.position = spawnPosition; // Set position
        
        // Enable reward
        if( mRewardIsPickup ) {
            if( mRewardPickup.HasBeenCollected ) {
                // An already collected pickup returns here, which also skips the effect and the
                // FSM.
                return;
            }
            mRewardPickup.DoSpawn();
        } else {
            RewardToEnable.SetActive( true );
        }

        if( SpawnRewardFX ) {
            DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject( SpawnRewardFX, spawnPosition, RewardToEnable.transform.rotation );
        }

        if( RewardFSM ) {
            RewardFSM.enabled = true;
            RewardFSM.StartBehaviour();
        }
    }
}
