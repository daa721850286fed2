/*
 * Points the BaseTrigger on this object at the transform of player PlayerIndex instead of the
 * targets' midpoint, once in Start.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class ProCamera2DFocusTriggerOnPlayer : ProCamera2DFocusTriggerOnTarget
{
    public int PlayerIndex;

    void Start()
    {
        BaseTrigger trigger             = this.GetComponentWithAssert<BaseTrigger>();
        trigger.UseTargetsMidPoint      = false;
        trigger.TriggerTarget           = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(PlayerIndex).transform;
    }

}
