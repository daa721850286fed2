/*
 * Graph action that calls Play on the agent's PlayableDirector and ends at once rather than
 * waiting for the timeline to finish.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine.Playables;

[Category("AntiScriptos")]
public class ExecuteFunction_PlayableDirector_Play : ActionTask<PlayableDirector>
{
	public ExecuteFunction_PlayableDirector_Play()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.Play();
		EndAction();
	}
}
