/*
 * Asset listing bee guard entries; the array holds 64 slots by default.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BeeGuardDataList")]
public class BeeGuardDataList : ScriptableObject
{
    public BeeGuardData[] beeGuards = new BeeGuardData[64];
}
