/*
 * Routes collider enter and exit events to a LevelCheckpoint's checkpoint-trigger handlers.
 */
using UnityEngine;

public class LevelCheckpointTrigger : TriggerEventSender<LevelCheckpointTrigger, LevelCheckpoint>
{
    protected override void Awake()
    {
        base.Awake();
    }
}
