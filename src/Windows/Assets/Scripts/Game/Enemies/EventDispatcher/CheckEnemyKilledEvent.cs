/*
 * NodeCanvas event check for EnemyKilledEvent that, after the base handling, stores the killed
 * enemy in the SaveAs blackboard variable when one is set.
 */
using UnityEngine;

[ParadoxNotion.Design.Name("Enemy Killed")]
[ParadoxNotion.Design.Category("Jalretra/Event Dispatcher")]
public class CheckEnemyKilledEvent : CheckEventDispatcherEvent<EnemyKilledEvent>
{
	[NodeCanvas.Framework.BlackboardOnly]
	public NodeCanvas.Framework.BBParameter<EnemyController> SaveAs;

	protected override void OnEvent(EnemyKilledEvent eventParams)
	{
		base.OnEvent(eventParams);
		if (!SaveAs.isNone)
			SaveAs.value = eventParams.Enemy;
	}
}
