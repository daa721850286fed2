/*
 * Asks the agent ObjectSpawner to spawn one object and ends at once, storing whatever SpawnObject
 * returns in a blackboard variable.
 */
using ParadoxNotion.Design;
using UnityEngine;

[Category("Scriptos"), Name("Spawn Object From Spawner")]
public class SpawnObjectFromSpawner : NodeCanvas.Framework.ActionTask<ObjectSpawner>
{

    [BlackboardOnly]
    public NodeCanvas.Framework.BBParameter<PoolableGameObject> SaveAsSpawnedObject;


    protected override string info
    {
        get
        {
            return string.Format("Try Spawn Object From Spawner {0}", agentInfo);
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        PoolableGameObject poolableGameObject = agent.SpawnObject();
        // The result is written as returned, so a null result sets the variable to null.
        if(SaveAsSpawnedObject != null)
        {
            SaveAsSpawnedObject.value = poolableGameObject;
        }
        EndAction();
    }
}
