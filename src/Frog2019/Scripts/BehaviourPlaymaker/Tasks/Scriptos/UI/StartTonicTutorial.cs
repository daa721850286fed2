/*
 * Opens the tonic menu in tutorial mode with its background enabled by dispatching an open-menu
 * event, then ends the action in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Start Tonic Tutorial")]
public class StartTonicTutorial : ActionTask
{
	/// <summary>
	/// Created once per task instance and reused on every run; both flags are set again before each
	/// dispatch.
	/// </summary>
	private OpenTonicMenuContainerEvent mOpenTonicMenuContainerEvent = new OpenTonicMenuContainerEvent();
	
	protected override void OnExecute ()
	{
		base.OnExecute();

		mOpenTonicMenuContainerEvent.EnableBackground = true;
		mOpenTonicMenuContainerEvent.Tutorial         = true;
		EventDispatcher<OpenTonicMenuContainerEvent>.Dispatch(mOpenTonicMenuContainerEvent);

		EndAction();
	}
}
