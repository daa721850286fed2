/*
 * Graph action that asks the player's PlayerAsk to interrupt a throw. When that succeeds and
 * WaitForThrow is set, the action keeps running until the next PlayerThrow.ThrowEvent; otherwise
 * it ends at once.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("AntiScriptos")]
public class ExecuteFunction_PlayerAsk_TryInterruptThrow : PlayerActionTask
{
	public bool WaitForThrow = true;

	public ExecuteFunction_PlayerAsk_TryInterruptThrow()
	{
	}

	protected override void OnExecute()
	{
		base.OnExecute();

		bool flag = mPlayerLogic.MyPlayerAsk.TryInterruptThrow();
		if (flag && WaitForThrow)
		{
			mPlayerLogic.MyObjectEventDispatcher.Subscribe<PlayerThrow.ThrowEvent>(OnThrowEvent);
		}
		else
		{
			EndAction();
		}
	}

	private void OnThrowEvent(PlayerThrow.ThrowEvent ev)
	{
		// Unsubscribe before ending so that a later throw event cannot end this task a second
		// time.
		mPlayerLogic.MyObjectEventDispatcher.Unsubscribe<PlayerThrow.ThrowEvent>(OnThrowEvent);
		EndAction();
	}

	protected override void OnInterrupt()
	{
		// The Unity object check skips unsubscribing when the player logic is already destroyed.
		if ((bool)mPlayerLogic)
		{
			mPlayerLogic.MyObjectEventDispatcher.Unsubscribe<PlayerThrow.ThrowEvent>(OnThrowEvent);
		}
	}
}
