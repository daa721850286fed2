/*
 * Shared tuning asset for ConveyorGroupVisuals: the scalars that turn a conveyor speed into roller
 * rotation and belt UV scroll, plus the LCD and base materials.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ConveyorSettings", menuName = "ComponentSettings/ConveyorSettings")]
public class ConveyorSettings : ScriptableObject
{
    public float SpeedToRollerSpeedScalar;

    public float SpeedToUVScrollScalar;

    public Material ConveyorLCDBackwardMaterial;

    public Material ConveyorLCDStopMaterial;

    public Material ConveyorLCDForwardMaterial;

    public Material BeltScrollingMaterial;

    public Material RollerRotatingMaterial;
}
