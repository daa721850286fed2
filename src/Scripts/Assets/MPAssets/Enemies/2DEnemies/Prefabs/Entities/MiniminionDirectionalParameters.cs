/*
 * Assigns its MiniminionDirectionalController.CustomParams, which default to Direction Left, to a
 * MiniminionDirectionalController's Params when applied.
 */
using UnityEngine;

public class MiniminionDirectionalParameters : CustomizableComponentParameters<MiniminionDirectionalController>
{
    public MiniminionDirectionalController.CustomParams Params = new MiniminionDirectionalController.CustomParams() { Direction = Level2DDirection.Left };

    public override void Apply(MiniminionDirectionalController component)
    {
        component.Params = Params;
    }
}
