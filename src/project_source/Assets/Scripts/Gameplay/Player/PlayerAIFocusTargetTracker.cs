/*
 * At Start, targets the AI focus point of the player at PlayerIndex.
 */
using UnityEngine;

public class PlayerAIFocusTargetTracker : PlayerTargetTracker
{
    protected override void Start()
    {
        mTarget = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(PlayerIndex).MyPlayerAIFocusPoint.transform;
    }
}
