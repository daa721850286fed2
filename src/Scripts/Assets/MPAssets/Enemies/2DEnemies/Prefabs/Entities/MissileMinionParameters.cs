/*
 * Assigns its serialized MissileMinionController.CustomParams to a MissileMinionController's
 * Params when Apply is called.
 */
using UnityEngine;

public class MissileMinionParameters : CustomizableComponentParameters<MissileMinionController>
{
    public MissileMinionController.CustomParams Params;

    public override void Apply(MissileMinionController component)
    {
        component.Params = Params;
    }
}
