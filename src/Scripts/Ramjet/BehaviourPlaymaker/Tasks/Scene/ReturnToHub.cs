/*
 * Asks the level loader to return to the hub and ends at once, without waiting for the load.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Return To Hub")]
[Category("Scene")]
public class ReturnToHub : ActionTask
{

	protected override void OnExecute ()
	{
		base.OnExecute();
		DestroyableMonoBehaviourSingleton<LevelLoader>.instance.ReturnToHub();
		EndAction();
	}
}
