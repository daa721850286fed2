/*
 * Counts Timer down by each frame's time and ends once it reaches zero or below.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Persisted Wait")]
[Category("Jalretra/Wait")]
public class PersistedWait : ActionTask {

	public BBParameter<float> Timer = 1.0f;

	protected override void OnExecute(){
		base.OnExecute();
	}

	protected override void OnUpdate(){

		// The decrement is written into the Timer parameter itself, so a blackboard-bound timer
		// keeps its remaining time across runs.
		Timer.value -= Time.deltaTime;
		if (Timer.value <= 0){
			EndAction();
		}
	}

}
