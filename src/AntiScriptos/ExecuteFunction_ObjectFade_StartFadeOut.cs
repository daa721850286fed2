/*
 * Graph action that calls StartFadeOut on the agent's ObjectFade and ends at once, without waiting
 * for the fade to finish.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_ObjectFade_StartFadeOut : ActionTask<ObjectFade>
{
	public ExecuteFunction_ObjectFade_StartFadeOut()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.StartFadeOut();
		EndAction();
	}
}
