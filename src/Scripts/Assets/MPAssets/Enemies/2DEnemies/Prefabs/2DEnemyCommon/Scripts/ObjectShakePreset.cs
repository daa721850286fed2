/*
 * Asset holding shake parameters that ObjectShake loads into Params on enable.
 */
using UnityEngine;

[CreateAssetMenu]
public class ObjectShakePreset : ScriptableObject
{
    public ObjectShakeParams Params;
}
