/*
 * Waits for player 0 to enter a given trigger collider. It ends when a child-trigger event reports
 * that collider, or at start when the collider's ChildTriggerVolume already reports the player
 * inside.
 */
using System;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Trigger Volume")]
[Category("Scriptos")]
public class PlayerTriggerVolume : ActionTask
{
	public BBParameter<Collider> TriggerVolume;
	ChildTriggerVolume mChildTriggerVolume;

	protected override string info
	{
		get {
			return 
				"Player Task: Hit " + TriggerVolume;
		}
	}

	protected override string OnInit()
	{
		var triggerVolume = TriggerVolume.value;

		// A null collider leaves no ChildTriggerVolume, so the start-up check does nothing.
		mChildTriggerVolume = triggerVolume == null ? null : triggerVolume.GetComponent<ChildTriggerVolume>();

		return null;
	}

	void OnChildTriggerEntered(ChildTriggerEnteredEvent ev)
	{
		// This always compares against player 0, and the event's trigger must be this task's
		// collider.
		if (ev.mInfo.other.gameObject == DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0).gameObject 
		    && ev.mInfo.trigger == TriggerVolume.value)
		{
			EndAction();
		}
	}

	public void CheckPlayerRemainsInside()
	{
		if(mChildTriggerVolume && mChildTriggerVolume.IsPlayerInside())
		{
			EndAction();
		}
	}

	protected override void OnExecute()
	{
		base.OnExecute();

		EventDispatcher<ChildTriggerEnteredEvent>.Subscribe(OnChildTriggerEntered);
		// This check runs after subscribing, so a player already standing inside ends the task
		// without a new enter event.
		CheckPlayerRemainsInside();
	}

	protected override void OnStop()
	{
		EventDispatcher<ChildTriggerEnteredEvent>.Unsubscribe(OnChildTriggerEntered);

		base.OnStop();
	}
}
