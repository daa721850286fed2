/*
 * Graph action that copies the agent's LayleeFlyFromRecollectionBehaviour reference into the bound
 * parameter once per run, so later changes on the agent are not tracked.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class GetProperty_DetachedLaylee_LayleeFlyFromRecollectionBehaviour : ActionTask<DetachedLaylee>
{
	public BBParameter<LayleeFlyBehaviour> value = new BBParameter<LayleeFlyBehaviour>();

	public GetProperty_DetachedLaylee_LayleeFlyFromRecollectionBehaviour()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		value.value = agent.LayleeFlyFromRecollectionBehaviour;
		EndAction();
	}
}
