/*
 * Keeps an action running until a nested condition task reports true, then ends with success; with
 * no condition set it ends with failure at once. The condition is bound to this task in OnInit,
 * enabled with the agent and blackboard when execution starts, checked every update and disabled
 * again in OnStop.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Conditions;
using ParadoxNotion.Design;

[Category("Jalretra/Wait")]
public class WaitForCondition : ActionTask
{
    protected override string info
    {
        get
        {
            string statement = "Wait for " + Condition;
            return statement;
        }
    }

    public ConditionTask Condition;

    protected override string OnInit()
    {
        if (Condition != null)
            Condition.SetOwningTask(this);

        return null;
    }

    protected override void OnExecute()
    {
        base.OnExecute();

        if (Condition != null)
            Condition.Enable(agent, blackboard);
        // Checking right away lets a condition that is already true finish the action in the same
        // call instead of on the next update.
        checkCondition();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        checkCondition();
    }

    private void checkCondition()
    {
        if (Condition != null)
        {
            bool status = Condition.CheckCondition(agent, blackboard);
            if (status == true)
                EndAction();
        }
        else
        {
            EndAction(false);
        }
    }

    protected override void OnStop()
    {
        base.OnStop();
        if (Condition != null)
            Condition.Disable();
    }
}
