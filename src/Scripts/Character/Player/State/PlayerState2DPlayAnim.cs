/*
 * Play-animation state for 2D, with the 2D enter check before the base enter and the 2D exit check
 * after the base exit.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerState2DPlayAnim : PlayerStatePlayAnim
{
    public PlayerState2DPlayAnim()
    { }

    public override void StateEnter(CharState fromState)
    {
        states.Common.Common2DMain.StateEnterCheck(fromState, this);
        base.StateEnter(fromState);
    }

    public override void StateExit(CharState intoState)
    {
        base.StateExit(intoState);
        states.Common.Common2DMain.StateExitCheck(intoState, this);
    }
}
