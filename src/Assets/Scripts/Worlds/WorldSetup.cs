/*
 * Asset listing worlds in order. A WorldID's index selects an entry in worlds, and text supplies
 * the world names.
 */
using UnityEngine;

public class WorldSetup : ScriptableObject
{
    public TextData text;
    public WorldData[] worlds;
}
