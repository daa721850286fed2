/*
 * Moves the scene's player spawn point to the target transform's world position and rotation. The
 * pose is copied once, so later moves of the target are not followed.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

public class SetupGameEnding2SpawnPoint : ActionTask
{
    public BBParameter<Transform> TargetTransform;

    protected override void OnExecute()
    {
        base.OnExecute();

        Transform SpawnObj = TargetTransform.value;
        DestroyableMonoBehaviourSingleton<PlayerSpawnPoint>.instance.transform.SetPositionAndRotation(SpawnObj.position, SpawnObj.rotation);
        
        EndAction();
    }
}
