/*
 * Assigns its serialized IneptipusController.CustomParams to an IneptipusController's Params when
 * Apply is called.
 */
using UnityEngine;

public class IneptipusParameters : CustomizableComponentParameters<IneptipusController>
{
    public IneptipusController.CustomParams Params;

    public override void Apply(IneptipusController prefabInstance)
    {
        prefabInstance.Params = Params;
    }
}
