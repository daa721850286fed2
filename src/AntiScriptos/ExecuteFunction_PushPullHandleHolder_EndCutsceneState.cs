/*
 * Graph action that calls EndCutsceneState on the agent's PushPullHandleHolder and ends at once,
 * pairing with the SetCutsceneState action.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_PushPullHandleHolder_EndCutsceneState : ActionTask<PushPullHandleHolder>
{
	public ExecuteFunction_PushPullHandleHolder_EndCutsceneState()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.EndCutsceneState();
		EndAction();
	}
}
