/*
 * Serializable pointer to one world: worldData indexes worldSetup.worlds with the stored index.
 */
using UnityEngine;

[System.Serializable]
public class WorldID
{
    public WorldSetup worldSetup;
    [SerializeField]
    private int mWorldIndex = 0;

    public WorldData worldData { get { return worldSetup.worlds[worldIndex]; } }
    public int worldIndex { get { return mWorldIndex; } }
}
