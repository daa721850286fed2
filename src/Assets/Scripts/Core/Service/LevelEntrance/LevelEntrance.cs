/*
 * Represents an overworld entrance to a level and records which level state the player will enter.
 * On entry it writes that state and the world data to SceneStartParameters, dispatches
 * EnterLevelEntranceEvent, counts an attempt in the save and asks LevelLoader to load the world's
 * scene. While the player stands in the preview-music trigger, it plays that state's preview music
 * and stops it on exit, when the player object is disabled, or on destruction. GetSpawnPoint picks
 * where the player reappears on return. In 3D scenes, a one-shot PlayerSpawnedEvent handler then
 * warps to the overworld area.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(SpawnPoint))]
public class LevelEntrance : MonoBehaviour, ITriggerEventReceiver<LevelEntrancePreviewMusicTriggerEventSender, LevelEntrance>
{
    /// <summary>
    /// Pairs a completion state and secret exit with a spawn point. GetSpawnPoint uses the first
    /// entry matching both.
    /// </summary>
    [System.Serializable]
    public class SpawnPointOverride
    {
        public LevelState CompletedState;
        public SpawnPoint SpawnPoint;
        public LevelSecretExit SecretExit;
    }

    public WorldID WorldID = new WorldID();
    /// <summary>
    /// Not serialized, so it starts as State1 on each load and is changed only at runtime, for
    /// example through LevelEntranceHelper.
    /// </summary>
    [NonSerialized] public LevelState State = LevelState.State1;
    public MonoBehaviour[] DisableBehavioursOnLevelEnter;
    public Collider[] DisableCollidersOnLevelEnter;
    public GameObject[] DisableObjectsOnLevelEnter;

    public AK.Wwise.Event StopPreviewMusicEvent;

    public SpawnPointOverride[] SpawnPointOverrides;

    private SpawnPoint mSpawnPoint;
    private EnterLevelEntranceEvent mEnterLevelEntranceEventParams;

    // To keep track of when the player removes themselves from the tree
    private OnDisableNotifier mPlayerOnDisableNotifier;
    /// <summary>
    /// Cached delegate so Subscribe and Unsubscribe receive the same instance.
    /// </summary>
    private Action<OnDisableNotifier> mOnPlayerDisabled;

    private OverworldAreaData mOverworldAreaData;

    void Awake() {
        mSpawnPoint = this.GetComponentWithAssert<SpawnPoint>();
        mOnPlayerDisabled = OnPlayerDisabled;

        mEnterLevelEntranceEventParams = new EnterLevelEntranceEvent { LevelEntrance = this };

        var worldInfoData = GetComponent<LevelEntranceWarpData>();
        // Null when no LevelEntranceWarpData is attached, in which case OnPlayerSpawnedEvent skips
        // the overworld warp.
        mOverworldAreaData = !worldInfoData ? null : worldInfoData.OverworldArea;
    }

    void OnDestroy() {
        // The notifier is held only between a player entering the preview trigger and the music
        // stopping. StopPreviewMusic unsubscribes from it, so it is called only while one is held.
        if (mPlayerOnDisableNotifier) {
            StopPreviewMusic();
        }

        // Covers a 3D entry whose spawn event never arrived before this object was destroyed.
        EventDispatcher<PlayerSpawnedEvent>.Unsubscribe(OnPlayerSpawnedEvent);
    }

    public virtual void EnterLevelEntrance() {
        MonoBehaviourSingleton<SceneStartParameters>.instance.LevelState = this.State;
        MonoBehaviourSingleton<SceneStartParameters>.instance.WorldData = this.WorldID.worldData;

        EventDispatcher<EnterLevelEntranceEvent>.Dispatch(mEnterLevelEntranceEventParams);

        //if 3D
        if (!DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D) {
            // Add any custom logic to delay PlayerSpawnedEvents before removing LevelLoader's PlayerSpawnedEvent handling
            // Specifically the 3D world warping needs to happen after the "warp in" animation has completed
            EventDispatcher<PlayerSpawnedEvent>.Subscribe(OnPlayerSpawnedEvent);
        }

        // Attempts are counted per world and state at the moment of entry, before the scene load
        // is requested.
        MonoBehaviourSingleton<SavegameManager>.instance.IncrementLevelAttempts(WorldID, this.State);
        DestroyableMonoBehaviourSingleton<LevelLoader>.instance.LoadLevel(WorldID.worldData.scene);
    }

    /// <summary>
    /// Example: an override with CompletedState State2 and a given SecretExit matches only that
    /// exact pair. With no match, or an empty array, the SpawnPoint on this object is returned.
    /// </summary>
    public virtual SpawnPoint GetSpawnPoint(LevelState completedState, LevelSecretExit secretExit) {
        for (int i = 0; i < SpawnPointOverrides.Length; i++) {
            var spawnPointOverride = SpawnPointOverrides[i];
            if (spawnPointOverride.CompletedState == completedState && spawnPointOverride.SecretExit == secretExit) {
                return spawnPointOverride.SpawnPoint;
            }
        }

        return mSpawnPoint;
    }

    /// <summary>
    /// Passing false disables every listed behaviour, collider and object, and true re-enables
    /// them. All three arrays must be non-null.
    /// </summary>
    public void ToggleActiveOnLevelEnter(bool active) {
        for (int i = 0; i < DisableBehavioursOnLevelEnter.Length; i++) {
            DisableBehavioursOnLevelEnter[i].enabled = active;
        }

        for (int i = 0; i < DisableCollidersOnLevelEnter.Length; i++) {
            DisableCollidersOnLevelEnter[i].enabled = active;
        }

        for (int i = 0; i < DisableObjectsOnLevelEnter.Length; i++) {
            DisableObjectsOnLevelEnter[i].SetActive(active);
        }
    }

    public void OnTriggerEnterEvent(Collider collider, LevelEntrancePreviewMusicTriggerEventSender sender) {
        if (!collider.gameObject.CompareTag(Tags.TagPlayer)) {
            return;
        }

        // The player must carry an OnDisableNotifier, so disabling the player also stops the
        // preview music.
        mPlayerOnDisableNotifier = collider.GetComponentWithAssert<OnDisableNotifier>();
        mPlayerOnDisableNotifier.Subscribe(mOnPlayerDisabled);

        AK.Wwise.Event eventType = null;
        // Only State1 and State2 have preview music, taken from levels[0] and levels[1]. Any other
        // state posts nothing.
        switch (State) {
            case LevelState.State1:
                eventType = WorldID.worldData.levels[0].previewMusicEvent;
                break;

            case LevelState.State2:
                eventType = WorldID.worldData.levels[1].previewMusicEvent;
                break;
        }

        if (eventType != null && eventType.IsValid()) {
            eventType.Post(this.gameObject);
        }
    }

    public void OnTriggerExitEvent(Collider collider, LevelEntrancePreviewMusicTriggerEventSender sender) {
        if (!collider.gameObject.CompareTag(Tags.TagPlayer)) {
            return;
        }

        StopPreviewMusic();
    }

    void OnPlayerDisabled(OnDisableNotifier obj) {
        StopPreviewMusic();
    }

    void StopPreviewMusic() {
        mPlayerOnDisableNotifier.Unsubscribe(mOnPlayerDisabled);
        mPlayerOnDisableNotifier = null;

        // The stop event is posted on this object, the same object the preview was posted on.
        if (StopPreviewMusicEvent.IsValid()) {
            StopPreviewMusicEvent.Post(this.gameObject);
        }
    }

    private void OnPlayerSpawnedEvent(PlayerSpawnedEvent ev) {
        if (DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D) {
            return;
        }

        // Unsubscribing on the first 3D spawn makes the warp run once per entry.
        EventDispatcher<PlayerSpawnedEvent>.Unsubscribe(OnPlayerSpawnedEvent);
        if (mOverworldAreaData) {
            // Lastly, warp back to the overworld
            mOverworldAreaData.EnterOverworldArea();
        }
    }
}
