/*
 * Asks the agent's StatusEffects component whether the chosen status effect type is currently
 * active.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Combat")]
public class IsStatusEffectActive : ConditionTask<StatusEffects>{

    public BBParameter<StatusEffectType> StatusEffect;

    protected override string info
    {
        get{ return string.Format("Is {0} Active?", StatusEffect); }
    }

    protected override bool OnCheck() {
        return agent.IsStatusEffectActive(StatusEffect.value);
    }
}
