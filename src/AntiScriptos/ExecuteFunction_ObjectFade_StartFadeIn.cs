/*
 * Graph action that calls StartFadeIn on the agent's ObjectFade and ends at once, without waiting
 * for the fade to finish.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class ExecuteFunction_ObjectFade_StartFadeIn : ActionTask<ObjectFade>
{
	public ExecuteFunction_ObjectFade_StartFadeIn()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.StartFadeIn();
		EndAction();
	}
}
