/*
 * Assigns its ChaserController.CustomParams to a ChaserController and reports the params'
 * InitialPositionOffset as its position offset.
 */
using UnityEngine;

public class ChaserParameters : CustomizableComponentParameters<ChaserController>
{
    public ChaserController.CustomParams Params;

    public override void Apply(ChaserController prefabInstance)
    {
        prefabInstance.Params = Params;
    }
    
	public override Vector3 GetPositionOffset()
	{
	    return Params.InitialPositionOffset;
	}
}
