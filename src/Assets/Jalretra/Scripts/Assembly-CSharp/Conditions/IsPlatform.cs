/*
 * Passes when the running platform equals the platform chosen in the parameter, which can come
 * from the blackboard.
 */
using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

[Category("Utility")]
public class IsPlatform : ConditionTask {
	public BBParameter<RuntimePlatform> runtimePlatform;

	protected override string info
	{
		get {return "Is " + runtimePlatform.ToString() + " the current platform?";}
	}

	protected override bool OnCheck()
	{
		return Application.platform == runtimePlatform.value;
	}
} 
