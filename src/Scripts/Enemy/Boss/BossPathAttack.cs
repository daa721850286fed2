/*
 * Adds timed audio to a path attack. While the attack runs, Update accumulates time and posts each
 * Wwise event once its time is reached, and the stop event posts when the attack ends. Fired flags
 * and the clock reset at each start.
 */
using AK.Wwise;
using UnityEngine;
using System;
using System.Collections.Generic;

public class BossPathAttack : EnemyPathAttackModule<BossController> {

	[Serializable]
	public class TimedAKEvent {
		public float Time;
		public AK.Wwise.Event Event;
		[HideInInspector] public bool Fired;
	}

	public List<TimedAKEvent> AudioEvents;
	public AK.Wwise.Event OnStopEvent;

	private float mCurrentTime;

	protected override void Awake() {
		base.Awake();

		// Kept disabled so Update runs only between StartAttack and StopAttack.
		enabled = false;
	}

	public void DoReset() {
    	enabled = false;
    }

	public override void StartAttack() {
		base.StartAttack();

		mCurrentTime = 0f;
		for (int i = 0; i < AudioEvents.Count; i++) {
			AudioEvents[i].Fired = false;
		}

		enabled = true;
	}

	public override void StopAttack() {
		base.StopAttack();

		OnStopEvent.Post(EnemyController.EnemyMain);

		enabled = false;
	}

	protected virtual void Update() {
		mCurrentTime += Time.deltaTime;

		for (int i = 0; i < AudioEvents.Count; i++) {
			// Example: an event at 0.5 posts on the first frame where elapsed time reaches 0.5. It
			// is then skipped until the next start.
			if (mCurrentTime >= AudioEvents[i].Time && !AudioEvents[i].Fired) {
				AudioEvents[i].Fired = true;
				AudioEvents[i].Event.Post(EnemyController.EnemyMain);
			}
		}
	}
}
