/*
 * Keeps the contracted and expanded durations as serialized parameters and exposes them as
 * read-only properties. It reports ExpanderParameters as its customizable parameter type.
 */
using UnityEngine;

public class ExpanderController : EnemyController, ICustomizableComponent
{
    [System.Serializable]
    public struct CustomParams
    {
        public float ContractedTime;
        public float ExpandedTime;
    }

    public ExpanderController.CustomParams Params;

    public float ContractedTime => Params.ContractedTime;
    public float ExpandedTime => Params.ExpandedTime;

    public System.Type GetCustomizableParametersType()
    {
        return typeof(ExpanderParameters);
    }
}
