/*
 * Graph action that calls Stop on the agent's PlayableDirector and ends successfully in the same
 * execution, without further checks.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine.Playables;

[Category("AntiScriptos")]
public class ExecuteFunction_PlayableDirector_Stop : ActionTask<PlayableDirector>
{
	public ExecuteFunction_PlayableDirector_Stop()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.Stop();
		EndAction();
	}
}
