/*
 * Graph action that copies the frog's TimeBetweenJumps into the bound float parameter once per
 * run, ready for a wait node.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class GetProperty_FrogController_TimeBetweenJumps : ActionTask<FrogController>
{
	public BBParameter<float> value = new BBParameter<float>();

	public GetProperty_FrogController_TimeBetweenJumps()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		value.value = agent.TimeBetweenJumps;
		EndAction();
	}
}
