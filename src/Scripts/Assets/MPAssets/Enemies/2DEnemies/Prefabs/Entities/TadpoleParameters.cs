/*
 * Assigns its serialized TadpoleController.CustomParams to a TadpoleController's Params when Apply
 * is called.
 */
using UnityEngine;

public class TadpoleParameters : CustomizableComponentParameters<TadpoleController>
{
    public TadpoleController.CustomParams Params;

    public override void Apply (TadpoleController prefabInstance)
    {
        prefabInstance.Params = Params;
    }
}
