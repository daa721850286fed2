/*
 * Condition that passes when the Enemy3DPrefabHolder agent's IsEnemyKilled equals the blackboard
 * bool; setting the value to false passes while the enemy is alive.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

[Category("AntiScriptos")]
public class CheckProperty_Enemy3DPrefabHolder_IsEnemyKilled : ConditionTask<Enemy3DPrefabHolder>
{
	public CompareMethod comparison = new CompareMethod();
	public BBParameter<System.Boolean> value = new BBParameter<System.Boolean>();
	
	protected override bool OnCheck()
	{
		return(agent.IsEnemyKilled== value.value);
	}
}
