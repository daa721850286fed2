/*
 * Waits until the player has destroyed every listed object by attack or, with FinishEarly set,
 * until FinishNum of them are gone. It listens globally for object-destroyed events, removes
 * matching objects from the list and ends once IsComplete holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Destroy Objects")]
[Category("Scriptos")]
public class PlayerDestroyObjects : ActionTask
{
	public BBParameter<List<GameObject>> ObjectsToDestroy;

	[HideInInspector]
	public BBParameter<bool> FinishEarly;

	[HideInInspector]
	public BBParameter<int> FinishNum;

	int mNumObjectsToDestroy;

	protected override string info
	{
		get
		{
			if (ObjectsToDestroy.value != null && ObjectsToDestroy.value.Count > 0)
			{
				int nonNullObjectsCount = 0;

				for (int ii = 0; ii < ObjectsToDestroy.value.Count; ii++)
				{
					if (ObjectsToDestroy.value[ii] != null)
					{
						nonNullObjectsCount++;
					}
				}

				if (nonNullObjectsCount == 1)
				{
					return "Player Task: Destroy " + ObjectsToDestroy.value[0].name;
				}
				else if (nonNullObjectsCount > 1)
				{
					return string.Concat("Player Task: Destroy ", ObjectsToDestroy.value.Count, " Objects");
				}
			}

			return base.info;
		}
	}

	protected override void OnExecute()
	{
		base.OnExecute();

		EventDispatcher<ObjectDestroyedByAttackEvent>.Subscribe(OnObjectDestroyedByAttack);

		// The total is taken before null entries are stripped, so nulls count as already
		// destroyed. For example, 5 entries with 1 null leave 4 after stripping; with FinishNum 2,
		// one kill gives 5 - 3 = 2 and completes.
		mNumObjectsToDestroy = ObjectsToDestroy.value.Count;

		ObjectsToDestroy.value.RemoveAll(x => x == null);

		// An empty or all-null list completes at once.
		if (IsComplete())
		{
			EndAction();
		}
	}

	public void OnObjectDestroyedByAttack(ObjectDestroyedByAttackEvent ev)
	{
		// Only attacks by an object tagged as the player count, and only against objects still in
		// the list.
		if (ev.mAttacker.CompareTag(Tags.TagPlayer) && ObjectsToDestroy.value.Contains(ev.mGameObject))
		{
			ObjectsToDestroy.value.Remove(ev.mGameObject);

			if (IsComplete())
			{
				EndAction();
			}
		}
	}

	protected override void OnStop()
	{
		EventDispatcher<ObjectDestroyedByAttackEvent>.Unsubscribe(OnObjectDestroyedByAttack);

		base.OnStop();
	}

	/// <summary>
	/// True when the list is empty, or when FinishEarly is set and the total minus the remaining
	/// count reaches FinishNum.
	/// </summary>
	public bool IsComplete()
	{
		return 
			ObjectsToDestroy.value.Count == 0 || 
			(
				FinishEarly.value &&
				(mNumObjectsToDestroy - ObjectsToDestroy.value.Count) >= FinishNum.value
			);
	}
}
