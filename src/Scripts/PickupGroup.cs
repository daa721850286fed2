/*
 * Counts collections among the pickups beneath it. On the last one, it enables an optional reward
 * and raises OnCollectAllEvent. Start gathers the child pickups, including inactive ones, and
 * subscribes to each. When sequence audio data is set, it takes over their collect sounds.
 * OnPickupCollectedEvent is raised after the collect-all handling for the same pickup, so on the
 * last pickup listeners see the group already complete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

[RequireComponent(typeof(ObjectReset))]
public class PickupGroup : MonoBehaviour, IResettable {

	[HideInInspector]
	[FormerlySerializedAs("EnableOnCollectAll")]
	public GameObject RewardToEnable;

	[HideInInspector]
	[FormerlySerializedAs("FSMEnableOnCollectAll")]
	public NodeCanvas.StateMachines.FSMOwner FSMRewardSpawned;


	public Action<BasePickup> OnPickupCollectedEvent;
	public Action OnCollectAllEvent;

	public CollectableSequenceAkEventData CollectableSequenceAkEventData;

	public SpawnReward OnCollectAllReward;
	[FormerlySerializedAs("PositionOffset")]
	public Vector3 RewardSpawnOffset = new Vector3(0.0f, 0.0f, 0.0f);
	[FormerlySerializedAs("PlaceAtCollectedPosition")]
	public bool PlaceRewardAtCollectedPosition;

	private List<BasePickup> mPickups = new List<BasePickup>();
	private int mCollectedCount;

	private bool mPlayCollectAudioSequence;

	private void Start() {
		GetComponentsInChildren(true, mPickups);

		// Only when sequence data is assigned do the pickups hand their collect sound to this
		// group.
		mPlayCollectAudioSequence = (CollectableSequenceAkEventData != null);

		for (int i = mPickups.Count - 1; i >= 0; i--) {
			mPickups[i].OnPickupCollected += OnPickupCollected;
			if (mPlayCollectAudioSequence) {
				mPickups[i].RegisterExternalHandleCollectAkEvent();
			}
		}

		DoReset();
	}

	private void OnDestroy() {
		for (int i = 0; i < mPickups.Count; i++) {
			if (mPlayCollectAudioSequence) {
				mPickups[i].UnregisterExternalHandleCollectAkEvent();
			}
			mPickups[i].OnPickupCollected -= OnPickupCollected;
		}
	}

	/// <summary>
	/// Only the count is cleared here; the subscriptions and the pickup list from Start stay as
	/// they are.
	/// </summary>
	public void DoReset() {
		mCollectedCount = 0;
	}

	private void OnPickupCollected(BasePickup collectedPickup, PlayerLogic player) {
		mCollectedCount++;
		if (mPlayCollectAudioSequence) {
			// With UniqueCollectAllEvent set, the final pickup plays CollectAllAkEvent instead of
			// a sequence entry.
			if (CollectableSequenceAkEventData.UniqueCollectAllEvent && mCollectedCount == mPickups.Count) {
				if (CollectableSequenceAkEventData.CollectAllAkEvent.IsValid()) {
					collectedPickup.PlayCollectAudio(CollectableSequenceAkEventData.CollectAllAkEvent, player.gameObject);
				}
			} else {
				// Picks the sequence entry for this collection and repeats the last entry once the
				// count passes the sequence length. For example, with three entries, the first
				// pickup plays entry 0 and the fifth plays clamp(4, 0, 2) = 2.
				int akSequenceIndex = Mathf.Clamp(mCollectedCount - 1, 0, CollectableSequenceAkEventData.AkEventSequence.Length - 1);
				if (CollectableSequenceAkEventData.AkEventSequence[akSequenceIndex].IsValid()) {
					collectedPickup.PlayCollectAudio(CollectableSequenceAkEventData.AkEventSequence[akSequenceIndex], player.gameObject);
				}
			}
		}
		// Compared by equality, so only the collection that brings the count exactly to the number
		// of pickups triggers the reward.
		if (mCollectedCount == mPickups.Count) {
			OnCollectAll(collectedPickup.transform.position);
		}
		if (OnPickupCollectedEvent != null) {
			OnPickupCollectedEvent.Invoke(collectedPickup);
        }
	}

	private void OnCollectAll(Vector3 collectPosition) {
		if (OnCollectAllReward) {
			// When placed at the collected position, the reward appears at the last pickup's
			// position plus RewardSpawnOffset. Otherwise EnableReward is called without a
			// position.
			if (PlaceRewardAtCollectedPosition) {
				OnCollectAllReward.EnableReward(collectPosition + RewardSpawnOffset);
			} else {
				OnCollectAllReward.EnableReward();
			}
		}

		if (OnCollectAllEvent != null) {
			OnCollectAllEvent.Invoke();
        }
    }

}
