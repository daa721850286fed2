/*
 * Suspends or releases the player by passing the blackboard Enabled flag to SetSuspended on
 * MyPlayerAsk, then ends at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public class SetPlayerSuspended : PlayerActionTask
{
	public BBParameter<bool>	Enabled;

    protected override string	info { get { return base.info + " = " + Enabled; } }

	protected override void	OnExecute()
	{
		base.OnExecute();

		mPlayerLogic.MyPlayerAsk.SetSuspended(Enabled.value);
		EndAction();
	}

}
