/*
 * Chooses the plant and leaves materials from CommonSettings that match the required
 * GrappleCannon's fire type. This is applied once in Awake; UpdateRenderers can be called again
 * and reports whether anything changed.
 */
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(GrappleCannon))]
public class GrappleCannonPlant : MonoBehaviour
{
    public Renderer PlantRenderer;

    public Renderer LeavesRenderer;

    public GrappleCannonPlantSettings CommonSettings;

    private void Awake()
    {
        UpdateRenderers();
    }

    public bool UpdateRenderers()
    {
        // The cannon is looked up on every call. A fire type other than Auto or Manual changes
        // nothing and returns false.
        switch (this.GetComponentWithAssert<GrappleCannon>().FireType)
        {
            case GrappleCannon.FireTypeEnum.Auto:
                return UpdateRenderers(CommonSettings.AutoFirePlantMaterial, CommonSettings.AutoFireLeavesMaterial);
            case GrappleCannon.FireTypeEnum.Manual:
                return UpdateRenderers(CommonSettings.ManualFirePlantMaterial, CommonSettings.ManualFireLeavesMaterial);
            default:
                return false;
        }
    }

    private bool UpdateRenderers(Material plantMaterial, Material leavesMaterial)
    {
        bool result = false;
        // Each renderer is compared before it is assigned, so the result is true only if at least
        // one material was swapped. Example: a Manual cannon that already shows its manual
        // materials returns false.
        if (PlantRenderer.sharedMaterial != plantMaterial)
        {
            PlantRenderer.sharedMaterial = plantMaterial;
            result = true;
        }
        if (LeavesRenderer.sharedMaterial != leavesMaterial)
        {
            LeavesRenderer.sharedMaterial = leavesMaterial;
            result = true;
        }
        return result;
    }
}
