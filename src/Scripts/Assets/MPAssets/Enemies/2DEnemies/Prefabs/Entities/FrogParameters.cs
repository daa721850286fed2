/*
 * Assigns its serialized FrogController.CustomParams to a FrogController's Params when applied.
 */
using UnityEngine;

public class FrogParameters : CustomizableComponentParameters<FrogController>
{
    public FrogController.CustomParams Params;

    public override void Apply(FrogController prefabInstance)
    {
        prefabInstance.Params = Params;
    }
}
