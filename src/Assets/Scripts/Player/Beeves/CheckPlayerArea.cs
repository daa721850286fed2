/*
 * Passes while the agent area reports the player inside.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;

public class CheckPlayerArea : ConditionTask<PlayerArea>
{
    protected override bool OnCheck() {
        return agent.isInside;
    }
}
