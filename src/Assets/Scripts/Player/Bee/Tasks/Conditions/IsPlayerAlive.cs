/*
 * Reports whether player 0 is alive, optionally also counting the hit state as not alive; without
 * a PlayerManager it assumes alive.
 */
using ParadoxNotion;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

[Category("Player")]
public class IsPlayerAlive : ConditionTask
{
    private PlayerLogic mPlayerLogic;
    public bool FalseIfPlayerHit = true;

    protected override bool OnCheck() {
        // Get player logic
        if (mPlayerLogic == null && DestroyableMonoBehaviourSingleton<PlayerManager>.instance) {
            mPlayerLogic = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0);
        }

        if (mPlayerLogic) {
            // Check player animation state for dead or hit
            bool playerIsDead = mPlayerLogic.MyPlayerAsk.IsDead();
            if (!playerIsDead && FalseIfPlayerHit) {
                PlayerState state = mPlayerLogic.StateLogic.GetState() as PlayerState;
                // Only reached when not dead; the hit flag then decides, e.g. a hit but living
                // player yields false.
                playerIsDead = state.IsMaskFlagAllSet(StateFlagMask.Flags.IsHitState);
            }

            return !playerIsDead;

        }
        
        // No player logic, assume player alive
        return true;
    }
}
