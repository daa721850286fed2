/*
 * Switches the drop-spike trigger object on or off with the enemy according to
 * Params.UseDropSpike, and switches it off when the enemy is disabled. Both steps are skipped
 * while paused, so pausing leaves the trigger as it was. PropellerSpikeParameters is named as the
 * type that customizes these Params.
 */
using System;
using UnityEngine;

public class PropellerSpikeEnabler : MonoBehaviour, ICustomizableComponent
{
    [Serializable]
    public struct CustomParams
    {
        public bool UseDropSpike;
    }

    public CustomParams Params;
    public PropellerMinionDropSpikeTrigger DropSpikeTrigger;

    private void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        if (DropSpikeTrigger)
            DropSpikeTrigger.gameObject.SetActive(Params.UseDropSpike);
    }

    private void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        if (DropSpikeTrigger)
            DropSpikeTrigger.gameObject.SetActive(false);
    }

    public Type GetCustomizableParametersType()
    {
        return typeof(PropellerSpikeParameters);
    }
}
