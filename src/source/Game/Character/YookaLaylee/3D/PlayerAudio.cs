/*
 * Turns player events from its own GameObject's ObjectEventDispatcher into audio engine states,
 * switches and posted events. It covers player position (ground, air, underwater), the
 * carried-item switch, the footstep surface switch, the 2D or overworld switch, and optional spawn
 * and despawn sounds. Every subscription made in Awake is removed in OnDestroy.
 */
using UnityEngine;

/// <summary> Plays audio triggered by events dispatched by code and possibly configured within the prefab. </summary>
[DisallowMultipleComponent]  // Note - Using manual component fetching for script performance reasons
public class PlayerAudio : MonoBehaviour
{
    /// <summary>
    /// Optional: each is posted only if it is valid and the spawn effect's duration is above zero.
    /// </summary>
    public AK.Wwise.Event StartedSpawnEvent;
    public AK.Wwise.Event StartedDespawnEvent;
    
    ObjectEventDispatcher mObjectEventDispatcher;

    void Awake()
    {
        mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        mObjectEventDispatcher.Subscribe<EnterGroundedEvent>(OnEnterGroundedEvent);
        mObjectEventDispatcher.Subscribe<EnterSubmergedInWaterEvent>(OnEnterSubmergedInWaterEvent);
        mObjectEventDispatcher.Subscribe<ExitSubmergedInWaterEvent>(OnExitSubmergedInWaterEvent);
        mObjectEventDispatcher.Subscribe<EnterAirEvent>(OnEnterAirEvent);
        mObjectEventDispatcher.Subscribe<ObjectSurfaceChangedEvent>(OnObjectSurfaceChangedEvent);
        mObjectEventDispatcher.Subscribe<PlayerSetControlDimensionsEvent>(OnPlayerSetControlDimensionsEvent);
        mObjectEventDispatcher.Subscribe<PlayerThrow.ThrowMouthClearEvent>(OnPlayerMouthClearEvent);
        mObjectEventDispatcher.Subscribe<PlayerPickedUpItemEvent>(OnPlayerPickedUpItemEvent);
        mObjectEventDispatcher.Subscribe<SpawnEffectStartSpawnEvent>(OnSpawnEffectStartSpawnEvent);
        mObjectEventDispatcher.Subscribe<SpawnEffectStartDespawnEvent>(OnSpawnEffectStartDespawnEvent);
    }

    void OnDestroy()
    {
        mObjectEventDispatcher.Unsubscribe<EnterGroundedEvent>(OnEnterGroundedEvent);
        mObjectEventDispatcher.Unsubscribe<EnterSubmergedInWaterEvent>(OnEnterSubmergedInWaterEvent);
        mObjectEventDispatcher.Unsubscribe<ExitSubmergedInWaterEvent>(OnExitSubmergedInWaterEvent);
        mObjectEventDispatcher.Unsubscribe<EnterAirEvent>(OnEnterAirEvent);
        mObjectEventDispatcher.Unsubscribe<ObjectSurfaceChangedEvent>(OnObjectSurfaceChangedEvent);
        mObjectEventDispatcher.Unsubscribe<PlayerSetControlDimensionsEvent>(OnPlayerSetControlDimensionsEvent);
        mObjectEventDispatcher.Unsubscribe<PlayerThrow.ThrowMouthClearEvent>(OnPlayerMouthClearEvent);
        mObjectEventDispatcher.Unsubscribe<PlayerPickedUpItemEvent>(OnPlayerPickedUpItemEvent);
        mObjectEventDispatcher.Unsubscribe<SpawnEffectStartSpawnEvent>(OnSpawnEffectStartSpawnEvent);
        mObjectEventDispatcher.Unsubscribe<SpawnEffectStartDespawnEvent>(OnSpawnEffectStartDespawnEvent);
    }

    void OnStart()
    {
        // The handler ignores its argument, so passing null is accepted.
        OnPlayerMouthClearEvent(null);
    }

    void OnEnterGroundedEvent(EnterGroundedEvent eventParams)
    {
        // Each landing sets the on-ground position state and plays the land sound.
        AudioEngine.SetState(AK.STATES.PLAYER_POSITION.GROUP, AK.STATES.PLAYER_POSITION.STATE.ON_GROUND);
        AudioEngine.PostEvent(AK.EVENTS.PLAY_PLYR_LAND, gameObject);
    }

    void OnEnterSubmergedInWaterEvent(EnterSubmergedInWaterEvent eventParams)
    {
        AudioEngine.SetState(AK.STATES.PLAYER_POSITION.GROUP, AK.STATES.PLAYER_POSITION.STATE.UNDERWATER);
        AudioEngine.PostEvent(AK.EVENTS.PLAY_AMB_UNDERWATER, gameObject);
    }

    void OnExitSubmergedInWaterEvent(ExitSubmergedInWaterEvent eventParams)
    {
        // Leaving the water sets the in-air state, not on-ground; a later EnterGroundedEvent
        // switches it to on-ground.
        AudioEngine.SetState(AK.STATES.PLAYER_POSITION.GROUP, AK.STATES.PLAYER_POSITION.STATE.IN_AIR);
        AudioEngine.PostEvent(AK.EVENTS.STOP_AMB_UNDERWATER, gameObject);
    }

    void OnEnterAirEvent(EnterAirEvent eventParams)
    {
        // Only the state changes here; no sound is posted on entering the air.
        AudioEngine.SetState(AK.STATES.PLAYER_POSITION.GROUP, AK.STATES.PLAYER_POSITION.STATE.IN_AIR);
    }

    void OnPlayerMouthClearEvent(PlayerThrow.ThrowMouthClearEvent eventParams)
    {
        // The switch is set on this GameObject and a global state is set as well, so both track
        // the carried item.
        AudioEngine.SetSwitch(AK.SWITCHES.PLYR_ITEM_CARRY.GROUP, AK.SWITCHES.PLYR_ITEM_CARRY.SWITCH.MOUTHCLEAR, gameObject);
        AudioEngine.SetState(AK.STATES.DX_YOOKA_THROWABLE.GROUP, AK.SWITCHES.PLYR_ITEM_CARRY.SWITCH.MOUTHCLEAR);
    }

    void OnPlayerPickedUpItemEvent(PlayerPickedUpItemEvent eventParams)
    {
        AudioEngine.SetSwitch(AK.SWITCHES.PLYR_ITEM_CARRY.GROUP, AK.SWITCHES.PLYR_ITEM_CARRY.SWITCH.MOUTHFULL, gameObject);
        AudioEngine.SetState(AK.STATES.DX_YOOKA_THROWABLE.GROUP, AK.SWITCHES.PLYR_ITEM_CARRY.SWITCH.MOUTHFULL);
    }

    void OnObjectSurfaceChangedEvent(ObjectSurfaceChangedEvent eventParams)
    {
        // Unity's null check: a surface with no settings leaves the previous footstep switch in
        // place.
        if (eventParams.SurfaceEffectsSettings)
        {
            AudioEngine.SetSwitch(AK.SWITCHES.PLYR_FS_2D_TYPE.GROUP, eventParams.SurfaceEffectsSettings.AudioSwitchValue, gameObject);
        }
    }

    void OnPlayerSetControlDimensionsEvent(PlayerSetControlDimensionsEvent eventParams)
    {
        // Any dimension type other than the two below leaves the switch unchanged.
        switch (eventParams.ControlDimensions)
        {
            case PlayerSetControlDimensionsEvent.DimensionsType.Control2D:
                AudioEngine.SetSwitch(AK.SWITCHES.GLOBAL_OWX2D.GROUP, AK.SWITCHES.GLOBAL_OWX2D.SWITCH.LEVEL_2D, gameObject);
                break;

            case PlayerSetControlDimensionsEvent.DimensionsType.Control3D:
                AudioEngine.SetSwitch(AK.SWITCHES.GLOBAL_OWX2D.GROUP, AK.SWITCHES.GLOBAL_OWX2D.SWITCH.OVERWORLD, gameObject);
                break;
        }
    }

    void OnSpawnEffectStartSpawnEvent(SpawnEffectStartSpawnEvent eventParams)
    {
        // Zero-length or negative spawn effects post nothing, even when the event is set.
        if (StartedSpawnEvent.IsValid() && eventParams.Duration > 0.0f)
        {
            StartedSpawnEvent.Post(gameObject);
        }
    }

    void OnSpawnEffectStartDespawnEvent(SpawnEffectStartDespawnEvent eventParams)
    {
        if (StartedDespawnEvent.IsValid() && eventParams.Duration > 0.0f)
        {
            StartedDespawnEvent.Post(gameObject);
        }
    }
}
