/*
 * Asset for one bee guard: name and description index and hash pairs, icon and prefab, plus shared
 * count limits.
 */
using UnityEngine;

public class BeeGuardData : ScriptableObject
{
    public static readonly int MaxBeeGuards = 48;
    public static readonly int MaxOverworldBees = 8;

    public int NameIndex;
    public int NameHash;
    public int DescriptionIndex;
    public int DescriptionHash;
    public Sprite Icon;
    public GameObject BeeGuardPrefab;
}
