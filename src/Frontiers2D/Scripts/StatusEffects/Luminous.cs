/*
 * Status effect that turns the player's luminous visual effect on while it is active and off when
 * it ends; on an owner without PlayerLogic it runs only the base behaviour.
 */
using UnityEngine;

public class Luminous : StatusEffect
{
    public Luminous(StatusEffectData luminousData) : base(luminousData)
    {
    }
    
    public override void Update()
    {
        base.Update();
    }

    public override bool Activate(StatusEffects owner, Attack.AttackHitInfo? hitInfo)
    {
        if (base.Activate(owner, hitInfo))
        {
            var playerLogic = mOwner.GetComponent<PlayerLogic>();
            if (playerLogic != null)
            {
                playerLogic.PlayerFX.StartLuminousFX();
            }
            
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// The visual effect is stopped before the base deactivation, and it is stopped even if that
    /// deactivation reports failure.
    /// </summary>
    public override bool Deactivate()
    {
        var playerLogic = mOwner.GetComponent<PlayerLogic>();
        if (playerLogic != null)
        {
            playerLogic.PlayerFX.StopLuminousFX();
        }

        return base.Deactivate();
    }
}
