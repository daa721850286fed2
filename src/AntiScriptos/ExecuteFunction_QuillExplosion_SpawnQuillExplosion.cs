/*
 * Graph action, listed in the editor under Reward as Spawn Quill Explosion, that calls
 * SpawnQuillExplosion on the agent and ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Reward")]
[Name("Spawn Quill Explosion")]
public class ExecuteFunction_QuillExplosion_SpawnQuillExplosion : ActionTask<QuillExplosion>
{
	public ExecuteFunction_QuillExplosion_SpawnQuillExplosion()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		agent.SpawnQuillExplosion();
		EndAction();
	}
}
