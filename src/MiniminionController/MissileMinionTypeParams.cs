/*
 * Settings asset for a missile minion type: charge-up use and time, flight speed, a 0 to 1
 * animator height value, material and engine effects prefab.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MissileMinionTypeParams", menuName = "Enemy/MissileMinionTypeParams")]
public class MissileMinionTypeParams : ScriptableObject
{
    public bool         UseChargeUp;
    public float       ChargeTime;

    public float       Speed;
    [Range(0, 1)]
    public float       HeightModifier;
    public Material     Material;

    public GameObject EngineEffectsPrefab;
}
