/*
 * Assigns its serialized BomberController.CustomParams to a BomberController's Params when
 * applied.
 */
using UnityEngine;

public class BomberParameters : CustomizableComponentParameters<BomberController>
{
    public BomberController.CustomParams Params;

    public override void Apply(BomberController prefabInstance)
    {
        prefabInstance.Params = Params;
    }
}
