/*
 * Moves Target to the position of TargetPosition after the player is reset to the checkpoint
 * TargetSpawnPoint; resets to any other checkpoint leave Target where it is.
 */
using UnityEngine;

public class SetPositionOnResetToTargetCheckpoint : MonoBehaviour
{
    public SpawnPoint TargetSpawnPoint;
    public Transform TargetPosition;
    public Transform Target;

    private void Awake()
    {
        EventDispatcher<PostPlayerResetToCheckpointEvent>.Subscribe(OnPostPlayerResetToCheckpointEvent);
    }

    private void OnDestroy()
    {
        EventDispatcher<PostPlayerResetToCheckpointEvent>.Unsubscribe(OnPostPlayerResetToCheckpointEvent);
    }

    private void OnPostPlayerResetToCheckpointEvent(PostPlayerResetToCheckpointEvent ev)
    {
        if (ev.Checkpoint == TargetSpawnPoint)
            Target.position = TargetPosition.position;
    }
}
