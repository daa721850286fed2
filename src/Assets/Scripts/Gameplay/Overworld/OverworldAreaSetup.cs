/*
 * Asset that lists the overworld areas; Unity's Create Asset menu makes new copies.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "OverworldAreaSetup")]
public class OverworldAreaSetup : ScriptableObject
{
    public OverworldAreaData[] OverworldAreas;
}
