/*
 * Assigns its serialized JetpackDirectionalController.CustomParams to a
 * JetpackDirectionalController's Params when Apply is called on it.
 */
using UnityEngine;

public class JetpackDirectionalParameters : CustomizableComponentParameters<JetpackDirectionalController>
{
    public JetpackDirectionalController.CustomParams Params;

    public override void Apply(JetpackDirectionalController prefabInstance)
    {
        prefabInstance.Params = Params;
    }
}
