/*
 * Concrete TriggerEventSender typed for EnemyController receivers; it adds no members.
 */
using UnityEngine;

public class EnemyControllerTriggerEventSender : TriggerEventSender<EnemyControllerTriggerEventSender, EnemyController>
{
}
