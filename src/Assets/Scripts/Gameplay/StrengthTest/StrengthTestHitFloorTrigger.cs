/*
 * Floor trigger forwarding enter and exit events to StrengthTest.
 */
using UnityEngine;

public class StrengthTestHitFloorTrigger : TriggerEventSender<StrengthTestHitFloorTrigger, StrengthTest>
{
}
