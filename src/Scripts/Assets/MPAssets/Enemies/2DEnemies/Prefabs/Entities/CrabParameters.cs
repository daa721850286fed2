/*
 * Assigns its serialized CrabController.CustomParams to a CrabController's Params when applied.
 */
using UnityEngine;

public class CrabParameters : CustomizableComponentParameters<CrabController>
{
    public CrabController.CustomParams Params;

    public override void Apply(CrabController prefabInstance)
    {
        prefabInstance.Params = Params;
    }
}
