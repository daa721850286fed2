/*
 * Starts or stops the FSM graph of an FSMOwner according to Enabled and ends with success in the
 * same call.
 */
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Set FSM Enabled")]
[Category("Jalretra/Logic Flow")]
public class SetFSMEnabled : ActionTask {

	protected override string info {
		get {return "Set " + StateMachineOwner + " FSM Enabled = " + Enabled; }}

	public BBParameter<FSMOwner> StateMachineOwner;
	public BBParameter<bool> Enabled;
	public BBParameter<bool> Success = true;

	protected override void OnExecute()
    {
		base.OnExecute();

		SetEnabled(Enabled.value);

		EndAction();
	}

	void SetEnabled(bool enabled)
    {
        if (enabled)
        {
            // Starting happens only when the owner's graph is an FSM that is not already running;
            // it reuses the FSM's own blackboard and this task's owner system time and update
            // settings.
            if (StateMachineOwner.value && StateMachineOwner.value.graph)
            {
                var fsm = StateMachineOwner.value.graph as FSM;
                if (fsm && !fsm.isRunning)
                {
                    fsm.StartGraph(StateMachineOwner.value, fsm.blackboard, ownerSystem.unscaledTime, ownerSystem.fixedUpdate, null);
                }
            }
        }
        else
        {
            if (StateMachineOwner.value && StateMachineOwner.value.graph)
            {
                // Disabling stops the graph with Success as its outcome and then stops the owner's
                // start coroutine; an owner without a graph is skipped.
                StateMachineOwner.value.graph.Stop(Success.value);
                StateMachineOwner.value.StopTheStartCoroutine();
            }            
        }

    }

}
