/*
 * Holds the minion settings for one placed instance, and Apply copies them wholesale onto the
 * spawned controller's Params.
 */
using UnityEngine;

public class MinionParameters : CustomizableComponentParameters<MinionController>
{
    public MinionController.CustomParams Params;

    public override void Apply(MinionController prefabInstance)
    {
        prefabInstance.Params = Params;
    }
}
