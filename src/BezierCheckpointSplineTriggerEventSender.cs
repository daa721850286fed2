/*
 * A trigger sender that also carries the checkpoint number BezierCheckpointSpline assigns in
 * Awake.
 */
using UnityEngine;

using TriggerEvent = TriggerEventSender<BezierCheckpointSplineTriggerEventSender, BezierCheckpointSpline>;

public class BezierCheckpointSplineTriggerEventSender : TriggerEvent
{
    public int CheckpointIndex = -1;
}
