/*
 * Pair of actions that call Activate or Deactivate on the agent's BossShield and finish with
 * success straight away, so the shield keeps whichever state was set last.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("Boss")]
[Name("Boss Shield : Start")]
public class ExecuteFunction_Boss_StartShield : ActionTask<BossShield>
{
    protected override void OnExecute()
    {
        base.OnExecute();

        agent.Activate();

        EndAction();
    }
}
[Category("Boss")]
[Name("Boss Shield : Stop")]
public class ExecuteFunction_Boss_StopShield : ActionTask<BossShield>
{
    protected override void OnExecute()
    {
        base.OnExecute();

        agent.Deactivate();

        EndAction();
    }
}
