/*
 * NodeCanvas event check for EnemySpawnedEvent with no additions to its base.
 */
using UnityEngine;

[ParadoxNotion.Design.Name("Enemy Spawned")]
[ParadoxNotion.Design.Category("Jalretra/Event Dispatcher")]
public class CheckEnemySpawnedEvent : CheckEventDispatcherEvent<EnemySpawnedEvent>
{

}
