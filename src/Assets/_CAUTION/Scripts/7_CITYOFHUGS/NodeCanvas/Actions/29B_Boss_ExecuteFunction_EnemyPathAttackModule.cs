/*
 * Actions on a boss's EnemyPathAttackModule that either start the path attack or query its path.
 * The queries write a start direction, the nearest end position or a point at a given progress
 * into the blackboard. Distances are measured from the EnemyMain transform of the module's
 * controller, not from the module's own transform.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("Boss")]
[Name("Boss : Get Path Start Direction")]
public class ExecuteFunction_EnemyPathAttackModule_BossController_GetNearestStartDirection : ActionTask<EnemyPathAttackModule<BossController>>
{
    [BlackboardOnly]
    public BBParameter<float> returnValue = new BBParameter<float>();

    protected override string info => base.info + " : " + returnValue;

    protected override void OnExecute()
    {
        base.OnExecute();

        // Two steps: the path first finds the progress value of whichever end lies nearest to the
        // boss, then converts that progress into a direction, which is stored as a float.
        returnValue.value = agent.Params.Path.GetDirectionFromProgress(agent.Params.Path.GetNearestPathEndProgressTo(agent.EnemyController.EnemyMain.transform.position));

        EndAction();
    }
}
    
[Category("Boss")]
[Name("Boss : Start Path Attack")]
public class ExecuteFunction_EnemyPathAttackModule_BossController_StartAttack : ActionTask<EnemyPathAttackModule<BossController>>
{
    protected override string info => $"{base.info} : {agentInfo}";

    protected override void OnExecute()
    {
        base.OnExecute();

        agent.StartAttack();

        EndAction();
    }
}

[Category("Boss")]
[Name("Boss : Get Path Nearest Start Position")]
public class ExecuteFunction_EnemyPathAttackModule_BossController_GetNearestStartPosition : ActionTask<EnemyPathAttackModule<BossController>>
{
    [BlackboardOnly]
    public BBParameter<Vector3> returnValue = new BBParameter<Vector3>();

    protected override string info => $"{base.info} {agentInfo}";

    protected override void OnExecute()
    {
        base.OnExecute();

        returnValue.value = agent.Params.Path.GetNearestPathEndPositionTo(agent.EnemyController.EnemyMain.transform.position);

        EndAction();
    }
}

[Category("Boss")]
[Name("Boss : Get Path Position")]
public class ExecuteFunction_EnemyPathAttackModule_BossController_GetPosition : ActionTask<EnemyPathAttackModule<BossController>>
{
    /// <summary>
    /// Passed straight to Path.GetPoint; this task applies no clamping of its own.
    /// </summary>
    public BBParameter<float> pathProgressValue = new BBParameter<float>();
    [BlackboardOnly]
    public BBParameter<Vector3> returnValue = new BBParameter<Vector3>();

    /// <summary>
    /// Editor label includes the progress parameter, so each node shows which point it samples.
    /// </summary>
    protected override string info => $"{base.info} {agentInfo} at {pathProgressValue}";

    protected override void OnExecute()
    {
        base.OnExecute();

        returnValue.value = agent.Params.Path.GetPoint(pathProgressValue.value);

        EndAction();
    }
}
