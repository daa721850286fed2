/*
 * Passes when player 0's movement is disabled; if no player was found in OnInit, it reports false.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

[Category("Player")]
public class IsPlayerDisableMovementActive : ConditionTask
{
    private PlayerLogic mPlayerLogic;
    
    protected override string info
    {
        get { return base.info; }
    }

    protected override string OnInit()
    {
        mPlayerLogic = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0);
        return null;
    }

    protected override bool OnCheck()
    {
        if (mPlayerLogic == null)
        {
            return false;
        }
        return !mPlayerLogic.IsMovementEnabled();
    }
}
