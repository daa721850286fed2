/*
 * Switches player 0's movement, actions and object picking off (Post false) or back on (Post true)
 * around a door opening, then ends in the same frame. The PlayerLogic is looked up once in OnInit
 * and reused on every run.
 */
using ParadoxNotion.Design;


[Category("Scriptos"), Name("Open Door")]
public class PrePostOpenDoor : NodeCanvas.Framework.ActionTask<Door>
{
    private PlayerLogic mPlayerLogic;
    public NodeCanvas.Framework.BBParameter<bool> Post;

    protected override string info
    {
        get
        {
            return (Post.value ? "Restore after" : "Prepare to") + " Open Door";
        }
    }

    protected override string OnInit()
    {
        mPlayerLogic = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0).GetComponent<PlayerLogic>();
        return null;
    }

    protected override void OnExecute()
    {

        base.OnExecute();
        if (Post.value)
        {
            mPlayerLogic.MyPlayerAsk.ToggleObjectPicking(true);
            mPlayerLogic.UnregisterDisableMovementAndActionsRequest();
        }
        else
        {
            // The prepare branch registers the request first, and the restore branch unregisters
            // it last, so a restore run undoes a prepare run in reverse order.
            mPlayerLogic.RegisterDisableMovementAndActionsRequest();
            mPlayerLogic.MyPlayerAsk.ToggleObjectPicking(false);
        }

        EndAction();
    }
}
