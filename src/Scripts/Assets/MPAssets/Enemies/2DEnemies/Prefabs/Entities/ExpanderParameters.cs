/*
 * Assigns its serialized ExpanderController.CustomParams to an ExpanderController's Params when
 * Apply is called.
 */
using UnityEngine;

public class ExpanderParameters : CustomizableComponentParameters<ExpanderController>
{
    public ExpanderController.CustomParams Params;

    public override void Apply(ExpanderController prefabInstance)
    {
        prefabInstance.Params = Params;
    }
}
