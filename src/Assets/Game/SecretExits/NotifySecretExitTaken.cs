/*
 * Broadcasts which secret exit was taken, defaulting to the first, and ends at once. One event
 * object is reused across runs, and its SecretExit is overwritten before each dispatch.
 */
using ParadoxNotion.Design;

[Category("Scriptos")]
public class NotifySecretExitTaken : NodeCanvas.Framework.ActionTask
{

    public NodeCanvas.Framework.BBParameter<LevelSecretExit> SecretExit = LevelSecretExit.SecretExit1;

    private SecretExitTakenEvent mExitTakenEvent = new SecretExitTakenEvent();

    protected override void OnExecute()
    {
        base.OnExecute();
        mExitTakenEvent.SecretExit = SecretExit.value;
        EventDispatcher<SecretExitTakenEvent>.Dispatch(mExitTakenEvent);
        EndAction();
    }
}
