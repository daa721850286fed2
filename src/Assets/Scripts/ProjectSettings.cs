using System;
using System.Reflection;
using UnityEngine;

// The project's settings that Unity keeps beside the scripts and loads before the first scene: the layer names (Tags and
// Layers), the layer collision matrix (Physics) and the script execution order.
public static class ProjectSettings
{
    public static void Apply()
    {
        foreach (FieldInfo field in typeof(Layers).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            Layers.LayerItem layer = (Layers.LayerItem)field.GetValue(null);
            if (layer.ID >= 8)
            {
                LayerMask.SetLayerName(layer.ID, layer.Name);
            }
        }

        // Every pair collides, but those that a layer's name or the code using it rules out.
        CollidesOnlyWith(Layers.LayerCollidesWithBackgroundAndItself, Layers.LayerDefault, Layers.LayerCollidesWithBackgroundAndItself);
        CollidesOnlyWith(Layers.LayerOnlyCollidesWithPlayer, Layers.LayerPlayer);
        CollidesOnlyWith(Layers.LayerOnlyCollidesWithDetectionTrigger, Layers.LayerDetectionTrigger);
        CollidesOnlyWith(Layers.LayerOnlyCollidesWithDynamicGround, Layers.LayerDynamicGround);
        CollidesOnlyWith(Layers.LayerOnlyCollidesWithDefault, Layers.LayerDefault);
        // An attack takes an AttackableCollider from whatever its trigger meets (Attack.PerformAttack and EndAttack).
        CollidesOnlyWith(Layers.LayerAttack, Layers.LayerAttackable, Layers.LayerPlayer);
        Physics.IgnoreLayerCollision(Layers.LayerDoesntCollideWithPlayer.ID, Layers.LayerPlayer.ID);
        // A throw leaves from the mouth, inside the player, and stops at its first contact (ThrowableProjectile).
        Physics.IgnoreLayerCollision(Layers.LayerThrowable.ID, Layers.LayerPlayer.ID);

        Engine.SetExecutionOrder(typeof(PlayerEarlyUpdater), -100);
        // The rigidbody movers move after the default scripts have read where the bodies are, and before the player's late update.
        Engine.SetExecutionOrder(typeof(RigidbodyMoverManager), 50);
        Engine.SetExecutionOrder(typeof(PlayerLateUpdater), 100);
    }

    static void CollidesOnlyWith(Layers.LayerItem layer, params Layers.LayerItem[] others)
    {
        for (int other = 0; other < 32; other++)
        {
            if (Array.FindIndex(others, o => o.ID == other) < 0)
            {
                Physics.IgnoreLayerCollision(layer.ID, other);
            }
        }
    }
}
