/*
 * Passes when player 0's new or current state has the underwater-swimming flag set; without a
 * PlayerManager it is false.
 */
using ParadoxNotion;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

[Category("Player")]
public class IsPlayerUnderwater : ConditionTask
{
    protected override bool OnCheck()
    {
        if (!DestroyableMonoBehaviourSingleton<PlayerManager>.exists)
            return false;
        
        PlayerLogic playerLogic = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0);
        PlayerState state = (PlayerState)playerLogic.StateLogic.GetNewOrCurrentState();
        return state.IsMaskFlagAnySet(StateFlagMask.Flags.IsUnderwaterSwimming);
    }
}
