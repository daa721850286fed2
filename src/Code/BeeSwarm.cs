using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class for a group of pooled bees that follows a TargetTracker. mBees holds settled bees and
/// mIncomingBees holds those still flying in.
/// </summary>
public abstract class BeeSwarm : MonoBehaviour, IResettable
{
	public GameObject BeePrefab;
	public int InitialBees;

	public int BeeCount
	{
		get
		{
			return mBees.Count;
		}
	}

	protected EventDispatcher<BeeTransitionEnd>.EventCallback mOnIncomingBeeArrived;
	private TargetTracker mTargetTracker;
	protected List<Bee> mIncomingBees = new List<Bee>();
	protected List<Bee> mBees = new List<Bee>();
	protected virtual void Awake()
	{
		mTargetTracker = this.GetComponentInParentWithAssert<TargetTracker>();
		// Cached so subscribe and unsubscribe always pass the same delegate.
		mOnIncomingBeeArrived = OnIncomingBeeArrived;
	}

	private void OnEnable()
	{
		// An enable caused by pausing keeps the current bees instead of rebuilding them.
		if (Singleton<PauseController>.instance.IsPaused)
			return;

		// Snaps to the target before creating bees, so they start in the right place.
		transform.position = mTargetTracker.GetAsTransform().position;
		Initialise();
	}

	private void OnDisable()
	{
		if (Singleton<PauseController>.instance.IsPaused)
			return;

		RemoveAllBees();
	}

	private void Update()
	{
		if (mTargetTracker)
			transform.position = mTargetTracker.GetAsTransform().position;
		else
			enabled = false;
	}

	#region Public
	public virtual void Initialise()
	{
		// Empty any previous set
		RemoveAllBees();

		// Start with number of initial bees
		if (InitialBees > 0)
		{
			// The clear above makes repeated calls replace the bees rather than add to them.
			for (int i = 0; i < InitialBees; ++i)
			{
				mBees.Add(CreateBee());
			}
		}
	}

	public virtual void DoReset()
	{
		RemoveAllBees();
	}
	
	protected void RemoveAllBees()
	{
		// Return to pool all instances that have been created
		for (int i = mBees.Count - 1; i >= 0; --i)
		{
			DestroyBeeAt(i);
		}

		// Incoming bees gotta go
		for (int i = 0; i < mIncomingBees.Count; ++i)
		{
			// Unsubscribed before pooling, so a reused bee never calls back into this swarm.
			mIncomingBees[i].ObjEventDispatcher.Unsubscribe(mOnIncomingBeeArrived);
			mIncomingBees[i].PoolableGameObject.ReturnToPool();
		}
		
		mIncomingBees.Clear();
	}
	
	// Useful when there are too many bees and needed to remove some from the end of the list
	protected void DestroyBeeAt(int index)
	{
		// A destroyed bee's entry is still removed from the list.
		if(mBees[index])
			mBees[index].PoolableGameObject.ReturnToPool();

		mBees.RemoveAt(index);
	}

	// Transition a bee INTO this swarm
	public void BringBee(Bee bee, TweenParams tweenParams)
	{
		// Unparented so the tween moves the bee in world space, free of its old swarm's transform.
		bee.transform.parent = null;

		// Ask for the transition target for the bee
		bee.MoveTo(GetBeeAttachTarget(), tweenParams);

		// Move attach and move into this swarm
		bee.ObjEventDispatcher.Subscribe(mOnIncomingBeeArrived);
		mIncomingBees.Add(bee);
	}

	// Callback ran when a bee transition is finished, attach it into the tree
	protected virtual void OnIncomingBeeArrived(BeeTransitionEnd ev)
	{
		ev.Bee.ObjEventDispatcher.Unsubscribe(mOnIncomingBeeArrived);

		// Only bees that have arrived count toward BeeCount.
		mIncomingBees.Remove(ev.Bee);
		mBees.Add(ev.Bee);
	}
	#endregion

	#region Abstract
	protected abstract Bee PopBee();
	protected abstract Bee CreateBee();
	protected abstract IBeeTransitionTarget GetBeeAttachTarget();
	#endregion

	#region Static
	// Transfer bees from one swarm to another
	public static void TransferBees(BeeSwarm from, BeeSwarm to, int number, TweenParams tweenParams)
	{
		// The source needs at least number bees. What PopBee does on an empty swarm is up to the
		// subclass.
		for (int i = 0; i < number; ++i)
		{
			// Get the right-most bee
			Bee bee = from.PopBee();

			// Do transition
			to.BringBee(bee, tweenParams);
		}
	}
	#endregion
}
