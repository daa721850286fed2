/*
 * Routes collider enter and exit events to a LevelCheckpoint's area-trigger handlers.
 */
using UnityEngine;

public class LevelCheckpointAreaTrigger : TriggerEventSender<LevelCheckpointAreaTrigger, LevelCheckpoint>
{
    protected override void Awake()
    {
        base.Awake();
    }
}
