/*
 * On init, sets the agent's path follower to the PathFollowerAgent of the player chosen by
 * PlayerIndex, so the inherited move logic drives that player.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Movement")]
[Description("Moves the Player PathFollowerAgent to a target position using a spline path")]
public class SplinePlayerMoveToPositionAction : SplinePathFollowerMoveToPositionAction
{
    public int PlayerIndex;

    protected override string OnInit()
    {
        PlayerLogic playerLogic = PlayerManager.instance.GetPlayer(PlayerIndex);
        agent.PathFollowerAgent = playerLogic.MyPathFollowerAgent;
        return null;
    }
}
