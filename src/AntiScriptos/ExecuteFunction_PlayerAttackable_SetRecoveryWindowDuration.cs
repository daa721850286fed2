/*
 * Graph action that passes the default and the extended recovery duration, in that order, to the
 * agent's SetRecoveryWindowDurations and then ends successfully at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_PlayerAttackable_SetRecoveryWindowDuration : ActionTask<PlayerAttackable>
{
	public BBParameter<float> newDefaultRecoveryDuration = new BBParameter<float>();

	public BBParameter<float> newExtendedRecoveryDuration = new BBParameter<float>();

	public ExecuteFunction_PlayerAttackable_SetRecoveryWindowDuration()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.SetRecoveryWindowDurations(newDefaultRecoveryDuration.value, newExtendedRecoveryDuration.value);
		EndAction();
	}
}
