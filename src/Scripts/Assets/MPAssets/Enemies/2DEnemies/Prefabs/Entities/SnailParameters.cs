/*
 * Assigns its serialized SnailController.CustomParams to a SnailController's Params when applied.
 */
using UnityEngine;

public class SnailParameters : CustomizableComponentParameters<SnailController>
{
    public SnailController.CustomParams Params;

    public override void Apply(SnailController prefabInstance)
    {
        prefabInstance.Params = Params;
    }
}
