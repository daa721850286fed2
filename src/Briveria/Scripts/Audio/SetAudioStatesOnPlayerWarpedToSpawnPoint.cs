/*
 * Sets its Wwise states when the player is warped to the SpawnPoint on this same object, and hands
 * the same states to collectors through AddAkStatesToList. It subscribes in Awake and unsubscribes
 * in OnDestroy, so being disabled does not stop it reacting.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SpawnPoint))]
public class SetAudioStatesOnPlayerWarpedToSpawnPoint : MonoBehaviour, IAkStateSetter
{
    public AK.Wwise.State[] States;

    private SpawnPoint mSpawnPoint;

    void Awake()
    {
        mSpawnPoint = this.GetComponentWithAssert<SpawnPoint>();

        EventDispatcher<PlayerWarpedToSpawnPointEvent>.Subscribe(OnPlayerWarpedToSpawnPointEvent);
    }

    void OnDestroy()
    {
        EventDispatcher<PlayerWarpedToSpawnPointEvent>.Unsubscribe(OnPlayerWarpedToSpawnPointEvent);
    }

    public void AddAkStatesToList(List<AK.Wwise.State> states)
    {
        states.AddRange(States);
    }

    private void OnPlayerWarpedToSpawnPointEvent(PlayerWarpedToSpawnPointEvent eventParams)
    {
        // Warps to any other spawn point are ignored; the match is by reference.
        if (eventParams.SpawnPoint != mSpawnPoint)
        {
            return;
        }

        foreach (AK.Wwise.State state in States)
        {
            state.SetValue();
        }
    }
}
