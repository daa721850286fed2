/*
 * Passes while player 0 is grounded and standing on the given GameObject; player 0 is cached once
 * in OnInit, so OnCheck depends on it.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Check Player Grounded On")]
[Category("Scriptos")]
public class CheckPlayerGroundedOn : ConditionTask
{
    public BBParameter<GameObject> Ground;

    private PlayerLogic mPlayerLogic;

    protected override string OnInit()
    {
        mPlayerLogic = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0);
        return null;
    }

    protected override bool OnCheck()
    {
        return mPlayerLogic.Ground.IsGrounded && mPlayerLogic.Ground.GroundObject == Ground.value;
    }
}
