/*
 * Interaction that, when a player starts it, asks that player's checkpoint tracker to skip ahead
 * from this checkpoint and then ends at once.
 */
using UnityEngine;

public class LevelCheckpointInteractionController : InteractionController
{
    public LevelCheckpoint LevelCheckpoint;

    protected override void Awake()
    {
        base.Awake();

        // Falls back to a LevelCheckpoint on the same object when the field is null.
        LevelCheckpoint = LevelCheckpoint ?? this.GetComponentWithAssert<LevelCheckpoint>();
    }

    public override void StartInteraction(PlayerLogic interactor)
    {
        base.StartInteraction(interactor);

        interactor.MyPlayerCheckpointTracker.SkipToNextCheckpoint(LevelCheckpoint);

        EndInteraction();
    }
}
