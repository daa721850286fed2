/*
 * Passes when the save marks the given bee guard rescued in the overworld; always false in 2D
 * scenes.
 */
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.Framework;

public class CheckOverworldBeeRescued: ConditionTask
{
    public BBParameter<BeeGuardData> BeeGuardData;

    protected override bool OnCheck()
    {
        if (DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D)
            return false;

        return MonoBehaviourSingleton<SavegameManager>.instance.GetOverworldBeeGuardRescued(BeeGuardData.value);
    }
}
