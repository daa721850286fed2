/*
 * Applies conveyor motion to every rigidbody touching any of its child Conveyor pieces and
 * publishes speed changes. Conveyors report entries and exits here. Each distinct RigidbodyMover
 * gets one pooled ConveyorUser that lists the pieces it touches. While at least one user exists,
 * FixedUpdate adds a velocity to each of them: the average "right" direction of the pieces it
 * touches, times Speed. The component disables itself when it has no users, and re-enables on the
 * next entry. A user is dropped when its collider is disabled, when it leaves its last piece, or
 * when its OnDisableNotifier fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConveyorSpeedChangedEvent : EventParams
{
	public float NewSpeed { get; set; }
}

[DisallowMultipleComponent]
public class ConveyorGroup : MonoBehaviour, IResettable
{
	/// <summary>
	/// One tracked body. TouchingConveyors gets one entry per trigger entry, so a piece can be
	/// listed more than once if several colliders of the body overlap it.
	/// </summary>
	private class ConveyorUser
	{
		private Action<OnDisableNotifier> mOnDisableCallback;

		private List<Conveyor> mTouchingConveyors = new List<Conveyor>(5);

		public RigidbodyMover Agent { get; private set; }

		public Collider Collider { get; private set; }

		public OnDisableNotifier OnDisableNotifier { get; private set; }

		public List<Conveyor> TouchingConveyors
		{
			get
			{
				return mTouchingConveyors;
			}
		}

		/// <summary>
		/// The agent must have an OnDisableNotifier. The callback is kept so that Clear can
		/// unsubscribe the same delegate.
		/// </summary>
		public void Initialise(RigidbodyMover rigidbodyMover, Collider collider, Action<OnDisableNotifier> onDisableCallback)
		{
			Agent = rigidbodyMover;
			Collider = collider;
			OnDisableNotifier = Agent.GetComponentWithAssert<OnDisableNotifier>();
			mOnDisableCallback = onDisableCallback;
			OnDisableNotifier.Subscribe(onDisableCallback);
		}

		public void Clear()
		{
			OnDisableNotifier.Unsubscribe(mOnDisableCallback);
			Agent = null;
			OnDisableNotifier = null;
			mTouchingConveyors.Clear();
		}
	}

	private static readonly int ConveyorUsersPoolSize = 20;

	public ObjectEventDispatcher ObjectEventDispatcher;

	[SerializeField]
	private float Speed;

	/// <summary>
	/// Created once in Awake, so every subscribe and unsubscribe uses the same delegate instance.
	/// </summary>
	private Action<OnDisableNotifier> mOnDisableNotifierCallback;

	private float mInitialSpeed;

	private ObjectPool<ConveyorUser> mConveyorUsersPool = new ObjectPool<ConveyorUser>(ConveyorUsersPoolSize);

	private List<ConveyorUser> mConveyorUsers = new List<ConveyorUser>(ConveyorUsersPoolSize);

	private ConveyorSpeedChangedEvent mConveyorSpeedChangedEvent = new ConveyorSpeedChangedEvent();

	private void Awake()
	{
		if (!this.ObjectEventDispatcher)
		{
			this.ObjectEventDispatcher = GetComponent<ObjectEventDispatcher>();
		}
		mOnDisableNotifierCallback = OnConveyorAgentDisabled;
		mInitialSpeed = Speed;
		// Passing true includes inactive children, so pieces enabled later still report to this
		// group.
		foreach (Conveyor item in GetComponentsInChildren<Conveyor>(true))
		{
			item.SetConveyorGroup(this);
		}
	}

	private void Start()
	{
		// DoReset resets to the inspector speed and leaves the group disabled until something
		// enters a piece.
		DoReset();
	}

	private void FixedUpdate()
	{
		for (int i = 0; i < mConveyorUsers.Count; i++)
		{
			ConveyorUser conveyorUser = mConveyorUsers[i];
			// RemoveConveyorUser takes the entry out of the list, which shifts the next user into
			// slot i. Decrementing i makes sure that user is not skipped.
			if (!conveyorUser.Collider.enabled)
			{
				RemoveConveyorUser(conveyorUser);
				i--;
				continue;
			}
			Vector3 movementForceForUser = GetMovementForceForUser(conveyorUser);
			conveyorUser.Agent.AddToVelocity(movementForceForUser);
		}
	}

	private void OnDestroy()
	{
		RemoveAllUsers();
	}

	public void DoReset()
	{
		RemoveAllUsers();
		SetSpeed(mInitialSpeed);
		// FixedUpdate stays off until OnConveyorUserAddedToPart turns the component back on.
		base.enabled = false;
	}

	private void RemoveAllUsers()
	{
		// Iterates backwards because each removal shrinks the list.
		for (int num = mConveyorUsers.Count - 1; num >= 0; num--)
		{
			ConveyorUser conveyorUser = mConveyorUsers[num];
			RemoveConveyorUser(conveyorUser);
		}
	}

	public void OnConveyorUserAddedToPart(Conveyor source, RigidbodyMover conveyorAgent, Collider collider)
	{
		ConveyorUser conveyorUser = FindConveyorUser(conveyorAgent, false);
		if (conveyorUser == null)
		{
			conveyorUser = AddConveyorUser(conveyorAgent, collider);
		}
		// A body already tracked just gains another touching piece. The Collider stored on the
		// user stays the one from its first entry.
		conveyorUser.TouchingConveyors.Add(source);
		base.enabled = true;
	}

	public void OnConveyorUserRemovedFromPart(Conveyor source, RigidbodyMover conveyorAgent)
	{
		ConveyorUser conveyorUser = FindConveyorUser(conveyorAgent, false);
		if (conveyorUser == null)
		{
			return;
		}
		// Leaving the last piece hands the current conveyor velocity to the agent as exit
		// velocity, so the body keeps its momentum, and then stops tracking it. Otherwise only one
		// entry for this piece is removed.
		if (conveyorUser.TouchingConveyors.Count == 1)
		{
			conveyorUser.Agent.AddToExitVelocity(GetMovementForceForUser(conveyorUser));
			RemoveConveyorUser(conveyorUser);
		}
		else
		{
			conveyorUser.TouchingConveyors.Remove(source);
		}
	}

	public void SetSpeed(float speed)
	{
		Speed = speed;
		if ((bool)this.ObjectEventDispatcher)
		{
			mConveyorSpeedChangedEvent.NewSpeed = Speed;
			this.ObjectEventDispatcher.Dispatch(mConveyorSpeedChangedEvent);
		}
	}

	public float GetSpeed()
	{
		return Speed;
	}

	private Vector3 GetMovementForceForUser(ConveyorUser conveyorUser)
	{
		// The directions are averaged, not normalised. For example, pieces facing right (1,0,0)
		// and (0,0,1) average to (0.5,0,0.5); with Speed 2 the result is (1,0,1). Two pieces
		// facing the same way give that direction times Speed.
		Vector3 zero = Vector3.zero;
		for (int i = 0; i < conveyorUser.TouchingConveyors.Count; i++)
		{
			Conveyor conveyor = conveyorUser.TouchingConveyors[i];
			Vector3 right = conveyor.transform.right;
			zero += right;
		}
		zero /= (float)conveyorUser.TouchingConveyors.Count;
		return zero * Speed;
	}

	private ConveyorUser FindConveyorUser(RigidbodyMover conveyorAgent, bool assertIfMissing)
	{
		for (int i = 0; i < mConveyorUsers.Count; i++)
		{
			ConveyorUser conveyorUser = mConveyorUsers[i];
			if (conveyorUser.Agent == conveyorAgent)
			{
				return conveyorUser;
			}
		}
		return null;
	}

	private ConveyorUser AddConveyorUser(RigidbodyMover conveyorAgent, Collider collider)
	{
		ConveyorUser fromPool = mConveyorUsersPool.GetFromPool();
		fromPool.Initialise(conveyorAgent, collider, mOnDisableNotifierCallback);
		mConveyorUsers.Add(fromPool);
		return fromPool;
	}

	private void RemoveConveyorUser(ConveyorUser conveyorUser)
	{
		// Clear runs before the user goes back to the pool, so a pooled user keeps no subscription
		// or touching list.
		conveyorUser.Clear();
		mConveyorUsers.Remove(conveyorUser);
		mConveyorUsersPool.ReturnToPool(conveyorUser);
		// With no users left, FixedUpdate stops running.
		if (mConveyorUsers.Count == 0)
		{
			base.enabled = false;
		}
	}

	private void OnConveyorAgentDisabled(OnDisableNotifier onDisableNotifier)
	{
		RigidbodyMover component = onDisableNotifier.GetComponent<RigidbodyMover>();
		ConveyorUser conveyorUser = FindConveyorUser(component, true);
		if (conveyorUser != null)
		{
			RemoveConveyorUser(conveyorUser);
		}
	}
}
