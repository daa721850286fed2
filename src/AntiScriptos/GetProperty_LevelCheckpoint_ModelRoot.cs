/*
 * Graph action that copies the checkpoint's ModelRoot reference into the bound parameter once per
 * run and then ends successfully.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("AntiScriptos")]
public class GetProperty_LevelCheckpoint_ModelRoot : ActionTask<LevelCheckpoint>
{
	public BBParameter<LevelCheckpointModel> value = new BBParameter<LevelCheckpointModel>();

	public GetProperty_LevelCheckpoint_ModelRoot()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		value.value = agent.ModelRoot;
		EndAction();
	}
}
