/*
 * Graph action that calls SetCutsceneState on the agent's PushPullHandleHolder and ends at once,
 * pairing with the EndCutsceneState action.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_PushPullHandleHolder_SetCutsceneState : ActionTask<PushPullHandleHolder>
{
	public ExecuteFunction_PushPullHandleHolder_SetCutsceneState()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.SetCutsceneState();
		EndAction();
	}
}
