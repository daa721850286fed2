/*
 * Assigns its SpiderAimerController.CustomParams to a SpiderAimerController and reports the
 * params' InitialPositionOffset as its position offset.
 */
using UnityEngine;

public class SpiderAimerParameters : CustomizableComponentParameters<SpiderAimerController>
{
    public SpiderAimerController.CustomParams Params;

    public override void Apply(SpiderAimerController prefabInstance)
    {
        prefabInstance.Params = Params;
    }

    public override Vector3 GetPositionOffset()
    {
        return Params.InitialPositionOffset;
    }
}
