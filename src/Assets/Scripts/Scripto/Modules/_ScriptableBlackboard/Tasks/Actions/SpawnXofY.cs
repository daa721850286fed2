/*
 * Takes NumToSpawn instances of a prefab from the GameObjectPooler singleton and places each one
 * at a spawn point. Points are chosen either in order, wrapping around, or at random while
 * avoiding repeats until every point has been used. Each spawned object can be appended to a
 * blackboard list, and the same object is never added twice.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Spawn X of Y")]
[Category("Scriptos")]
public class SpawnXofY : ActionTask
{
    public BBParameter<int> NumToSpawn;
    public BBParameter<GameObject> WhatToSpawn;
    public BBParameter<bool> SpawnAtRandomPoints;
    public BBParameter<List<Transform>> SpawnPoints;
    
    [BlackboardOnly]
    public BBParameter<List<GameObject>> StoreResultInList;
    
    /// <summary>
    /// This is the current spawn-point index. Execute resets it to -1 so that the sequential path's
    /// first increment lands on 0.
    /// </summary>
    private int mSpawnPointIndex = 0;

    protected override string info { get { return "Spawn " + NumToSpawn + " " + WhatToSpawn; } }

    protected override void OnExecute()
    {
        base.OnExecute();

        mSpawnPointIndex = -1;
        Spawn(NumToSpawn.value);
        EndAction();
    }

    public void Spawn(int numToSpawn)
    {
        List<int> indices = new List<int>();
        
        for (int i = 0; i < numToSpawn; i++)
        {
            if(SpawnAtRandomPoints.value)
            {
                do
                {
                    // Redraws while the point has been used, until the used count reaches the
                    // number of points. For example, 5 spawns over 3 points give three distinct
                    // points, then two draws that accept any point.
                    mSpawnPointIndex = Random.Range(0, SpawnPoints.value.Count);
                } while (indices.Contains(mSpawnPointIndex) && indices.Count < SpawnPoints.value.Count);

                indices.Add(mSpawnPointIndex);
            }
            else
            {
                mSpawnPointIndex++;
                // Wraps back to the start, so with 3 points the indices run 0, 1, 2, 0, 1.
                if (mSpawnPointIndex == SpawnPoints.value.Count)
                {
                    mSpawnPointIndex = mSpawnPointIndex - SpawnPoints.value.Count;
                }
            }

            PoolableGameObject go = GameObjectPooler.instance.GetPooledGameObject(WhatToSpawn.value, SpawnPoints.value[mSpawnPointIndex].position, SpawnPoints.value[mSpawnPointIndex].rotation);

            // The Contains check keeps a pooled object that comes back again from being listed
            // twice. A null list skips storing.
            if(StoreResultInList.value != null && StoreResultInList.value.Contains(go.gameObject) == false)
            {
                StoreResultInList.value.Add(go.gameObject);
            }
        }
    }
}
