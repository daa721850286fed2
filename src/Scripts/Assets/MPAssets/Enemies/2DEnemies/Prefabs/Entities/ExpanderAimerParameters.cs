/*
 * Assigns its ExpanderAimerController.CustomParams to an ExpanderAimerController and reports the
 * params' InitialPositionOffset as its position offset.
 */
using UnityEngine;

public class ExpanderAimerParameters : CustomizableComponentParameters<ExpanderAimerController>
{
    public ExpanderAimerController.CustomParams Params;

    public override void Apply(ExpanderAimerController prefabInstance)
    {
        prefabInstance.Params = Params;
    }

	public override Vector3 GetPositionOffset()
	{
	    return Params.InitialPositionOffset;
	}
}
