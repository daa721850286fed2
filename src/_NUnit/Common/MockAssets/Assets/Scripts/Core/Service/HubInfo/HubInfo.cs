/*
 * A lazily located singleton that keeps one GlobalBlackboard per 2D world in the savegame. Each
 * blackboard is created as a child object with a bool unlock variable set from the world's locked
 * flag. PerformUnlock sets a named bool to true, adding it if missing, and HasUnlocked reads it
 * back. GetBBDataForWorld serializes one world's blackboard, or returns an empty string for an
 * out-of-range index.
 */
using UnityEngine;
using System.Collections.Generic;
using NodeCanvas.Framework;

public class HubInfo : MonoBehaviour
{
    // Singleton
    private static HubInfo m_instance;
    public static HubInfo Instance
    {
        get
        {
            // FindObjectOfType searches the loaded scene. The result is cached once a HubInfo is
            // found.
            if (!m_instance)
                m_instance = FindObjectOfType(typeof(HubInfo)) as HubInfo; //warning! slow as
            return m_instance;
        }
    }

    [System.NonSerialized] public List<GlobalBlackboard> WorldStates;


    void Start() {
        // The list exists only after Start. Before that, HasUnlocked returns false.
        WorldStates = new List<GlobalBlackboard>();
        LoadWorldStates();
    }

    public void LoadWorldStates() {
        Savegame savegame = MonoBehaviourSingleton<SavegameManager>.instance.savegame;

        // Without a savegame the list stays empty and every lookup falls through to its default.
        if (savegame == null)
            return;

        for (int i = 0; i < savegame.Worlds2D.Length; i++)
        {
            GlobalBlackboard bb = new GameObject("@WorldState" + i).AddComponent<GlobalBlackboard>();
            bb.transform.parent = this.transform;
            Variable unlockVar = bb.AddVariable(WorldUnlockState.WorldUnlockVarNames[0], typeof(bool));
            // Reads the savegame again through the singleton rather than the local variable. The
            // value stored is the inverse of IsLocked.
            unlockVar.value = !MonoBehaviourSingleton<SavegameManager>.instance.savegame.Worlds2D[i].IsLocked;
            WorldStates.Add(bb);
        }
    }

    public void PerformUnlock(string unlockVarName, int worldIndex) {
        // worldIndex must be within WorldStates, since the list indexer is used without a range
        // check.
        Variable unlockVar = WorldStates[worldIndex].GetVariable(unlockVarName);
        if (unlockVar == null) {
            unlockVar = WorldStates[worldIndex].AddVariable(unlockVarName, typeof(bool));
        }
        unlockVar.value = true;
    }

    public string GetBBDataForWorld(int worldIndex) {

        if (worldIndex >= 0 && worldIndex < WorldStates.Count && WorldStates[worldIndex] != null) {
            return WorldStates[worldIndex].Serialize();
        }

        return string.Empty;
    }


    public bool HasUnlocked(string varName, int worldIndex) {
        if(WorldStates == null) {
            return false;
        }

        // Returns false when the world or the variable is missing.
        if (worldIndex < WorldStates.Count) {
            Variable unlockVar = WorldStates[worldIndex].GetVariable(varName);
            if (unlockVar != null) {
                return (bool)unlockVar.value;
            }
        }
        return false;
    }

}
