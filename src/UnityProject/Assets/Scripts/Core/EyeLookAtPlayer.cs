/*
 * Points the inherited LookAtTarget at player 0's transform once in Start, so PlayerManager must
 * already have that player.
 */
using UnityEngine;

public class EyeLookAtPlayer : EyeLookAtDefault
{


    private void Start()
    {
        LookAtTarget = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0).transform;    
    }
}
