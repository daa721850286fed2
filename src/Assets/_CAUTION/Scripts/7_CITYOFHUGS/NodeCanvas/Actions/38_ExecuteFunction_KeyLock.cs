/*
 * Forwards to KeyLock.OnUnlockAnimComplete and succeeds at once, so a graph can report the end of
 * the unlock animation.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("AntiScriptos")]
public class ExecuteFunction_KeyLock_OnUnlockAnimComplete : ActionTask<KeyLock>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.OnUnlockAnimComplete();


		EndAction();
	}
}
