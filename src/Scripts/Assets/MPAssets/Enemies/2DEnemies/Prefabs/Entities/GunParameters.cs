/*
 * Assigns its serialized GunController.CustomParams to a GunController's Params when applied.
 */
using UnityEngine;

public class GunParameters : CustomizableComponentParameters<GunController>
{
    public GunController.CustomParams Params;

    public override void Apply(GunController component)
    {
        component.Params = Params;
    }
}
