/*
 * Shared asset holding the plant and leaves materials that GrappleCannonPlant uses for auto-fire
 * and manual-fire cannons.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GrappleCannonPlantSettings", menuName = "ComponentSettings/GrappleCannonPlantSettings")]
public class GrappleCannonPlantSettings : ScriptableObject
{
    public Material AutoFirePlantMaterial;

    public Material AutoFireLeavesMaterial;

    public Material ManualFirePlantMaterial;

    public Material ManualFireLeavesMaterial;
}
