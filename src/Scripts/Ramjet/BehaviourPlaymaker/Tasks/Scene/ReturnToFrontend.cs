/*
 * Saves and quits to the frontend, and keeps the action running until the controller calls back
 * just before it quits.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Return To Frontend")]
[Category("Scene")]
public class ReturnToFrontend : ActionTask
{

	protected override void OnExecute ()
	{
		base.OnExecute();
		DestroyableMonoBehaviourSingleton<SaveAndQuitController>.instance.SaveAndQuit(OnSaveAndQuitWillQuit);
	}

	private void OnSaveAndQuitWillQuit()
	{
		EndAction();
	}
}
