/*
 * Builds a wind tunnel from XZAlignedWindTunnel parts whose trigger events reach an
 * XZAlignedWindTunnelGroup. The group keeps one pooled User per RigidbodyMover, listing the parts
 * it touches; the first listed part sets the push direction. Each FixedUpdate moves each user
 * toward the XZ grid and adds Force along that direction. Entering sends EnterWindTunnelEvent, and
 * every removal sends ExitWindTunnelEvent. Leaving through the last part also adds an exit
 * velocity. The group disables itself whenever it has no users.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnterWindTunnelEvent : EventParams
{
	public XZAlignedWindTunnelGroup WindTunnelGroup;
}

public class ExitWindTunnelEvent : EventParams
{
	public XZAlignedWindTunnelGroup WindTunnelGroup;
}

[DisallowMultipleComponent]
public class XZAlignedWindTunnel : TriggerEventSender<XZAlignedWindTunnel, XZAlignedWindTunnelGroup>
{
	/// <summary>
	/// Unless paused, tells each receiver to drop this part from its users as if they had exited
	/// it.
	/// </summary>
	private void OnDisable()
	{
		if(Singleton<PauseController>.instance.IsPaused)
		{
			return;
		}

		for(int iReceiver = 0; iReceiver < Receivers.Length; ++iReceiver)
		{
			Receivers[iReceiver].OnPartDisabled(this);
		}
	}

	public Vector3	GetMovementDirection()
	{
		return transform.forward;
	}

	/// <summary>
	/// Takes component absolute values, so tunnels facing -Z and +Z both give (0,0,1).
	/// </summary>
	public Vector3	GetClampedXZMovementAxisScalar()
	{		
		return GetMovementDirection().Abs();
	}
}

public class XZAlignedWindTunnelGroup : MonoBehaviour, ITriggerEventReceiver<XZAlignedWindTunnel, XZAlignedWindTunnelGroup>
{
	/// <summary>
	/// TouchingParts can hold a part twice when several colliders of one body enter it; each exit
	/// removes one entry.
	/// </summary>
	private class User
	{
		public RigidbodyMover								RigidbodyMover				{ get; private set; }
		public ForceVolumeUserSettings						UserSettings				{ get; private set; }
		public	OnDisableNotifier							mOnDisableNotifier;
		public List<XZAlignedWindTunnel>					TouchingParts				= new List<XZAlignedWindTunnel>(5);
		private Action<OnDisableNotifier>					mOnDisableCallback;

		public	bool										IsValid
		{
			get
			{
				return RigidbodyMover != null;
			}
		}

		/// <summary>
		/// Subscribes to the mover's OnDisableNotifier so a disabled mover gets removed. Clear
		/// unsubscribes that stored delegate and nulls everything, so a pooled User carries nothing
		/// over.
		/// </summary>
		public void Initialise(RigidbodyMover rigidbodyMover, Action<OnDisableNotifier> onDisableCallback)
		{
			RigidbodyMover		 = rigidbodyMover;
			UserSettings		 = rigidbodyMover.GetComponent<ForceVolumeUserSettings>();
			mOnDisableNotifier = RigidbodyMover.GetComponentWithAssert<OnDisableNotifier>();
			mOnDisableCallback = onDisableCallback;

			mOnDisableNotifier.Subscribe(mOnDisableCallback);
		}

		public void Clear()
		{
			mOnDisableNotifier.Unsubscribe(mOnDisableCallback);
			mOnDisableCallback = null;
			RigidbodyMover	   = null;
			UserSettings	   = null;
			mOnDisableNotifier = null;
			TouchingParts.Clear();
		}

		/// <summary>
		/// A user is removed instead of being left with no parts, so this list is never empty here.
		/// </summary>
		public XZAlignedWindTunnel	GetCurrentPart()
		{
			return TouchingParts[0];
		}
	}

	private static readonly int	UsersPoolSize = 10;

	private EnterWindTunnelEvent						mEnterWindTunnelEvent;
	private ExitWindTunnelEvent							mExitWindTunnelEvent;
	private	ObjectPool<User>							mUsersPool	      = new ObjectPool<User>(UsersPoolSize);
	private List<User>								mUsers		      = new List<User>(UsersPoolSize);
	private	Action<OnDisableNotifier>					mOnDisableNotifierCallback;

	public	float										Force					= 3.0f;
	public	float										ExitForceVelocityScalar = 2.25f;
	public	float										GridSize				= 3.0f;
	


	/// <summary>
	/// Both events and the disable callback are created once and shared. The group starts disabled
	/// until OnUserAddedToPart enables it.
	/// </summary>
	private void Awake()
	{
		mEnterWindTunnelEvent			= new EnterWindTunnelEvent { WindTunnelGroup = this };
		mExitWindTunnelEvent			= new ExitWindTunnelEvent { WindTunnelGroup = this };
		mOnDisableNotifierCallback	= OnUserDisabled;

		enabled = false;
	}

	private void FixedUpdate()
	{
		for(int iUser = 0; iUser < mUsers.Count; ++iUser)
		{
			var user = mUsers[iUser];

			if(user.UserSettings && !user.UserSettings.IsAffectedByForce)
			{
				continue;
			}

			var rigidbodyMover = user.RigidbodyMover;
			var currentPart    = user.GetCurrentPart();

			// Swapping X and Z gives the axis across travel. A tunnel along Z gives (0,0,1), which
			// becomes (1,0,0) for grid alignment.
			var forwardDirection = currentPart.GetClampedXZMovementAxisScalar();
			Helpers.Swap(ref forwardDirection.x, ref forwardDirection.z);
			var alignmentDisplacement = GridClamping.GetAlignToXZGridDisplacement(currentPart.Collider.bounds, rigidbodyMover.Rigidbody.position, forwardDirection, Force, GridSize, true);
			rigidbodyMover.AddToPosition(alignmentDisplacement);

			rigidbodyMover.AddToVelocity(GetForceForUser(user));
		}
	}

	/// <summary>
	/// Iterates backwards because RemoveUser removes entries from mUsers.
	/// </summary>
	private void OnDestroy()
	{
		for(int iUser = mUsers.Count - 1; iUser >= 0; --iUser)
		{
			var user = mUsers[iUser];
			RemoveUser(user);
		}
	}

	public void OnTriggerEnterEvent(Collider collider, XZAlignedWindTunnel sender)
	{
		if(collider.isTrigger)
		{
			return;
		}

		RigidbodyMover rigidbodyMover = collider.attachedRigidbody.GetComponent<RigidbodyMover>();
		if(rigidbodyMover == null)
		{
			return;
		}

		OnUserAddedToPart(sender, rigidbodyMover);
	}

	public void OnTriggerExitEvent(Collider collider, XZAlignedWindTunnel sender)
	{
		if(collider.isTrigger)
		{
			return;
		}

		RigidbodyMover rigidbodyMover = collider.attachedRigidbody.GetComponent<RigidbodyMover>();
		if(rigidbodyMover == null)
		{
			return;
		}

		OnUserRemovedFromPart(sender, rigidbodyMover);
	}

	/// <summary>
	/// Iterates in reverse because removing a user's last part removes the user from mUsers.
	/// </summary>
	public void OnPartDisabled(XZAlignedWindTunnel part)
	{
		for(int iUser = mUsers.Count - 1; iUser >= 0; --iUser)
		{
			var user = mUsers[iUser];

			if(user.TouchingParts.Contains(part))
			{
				OnUserRemovedFromPart(part, user.RigidbodyMover);
			}
		}
	}

	public Vector3 GetMovementDirectionForUser(RigidbodyMover rigidbodyMover)
	{
		var user = FindUser(rigidbodyMover, true);
		if(user == null)
		{
			return Vector3.zero;
		}

		return user.TouchingParts[0].GetMovementDirection();
	}

	private Vector3 GetForceForUser(User user)
	{
		return user.GetCurrentPart().GetMovementDirection() * Force;
	}

	private User FindUser(RigidbodyMover rigidbodyMover, bool assertIfMissing)
	{
		for(int iUser = 0; iUser < mUsers.Count; ++iUser)
		{
			var user = mUsers[iUser];
			if(user.RigidbodyMover == rigidbodyMover)
			{
				return user;
			}
		}

		return null;
	}

	private User AddUser(RigidbodyMover rigidbodyMover)
	{
		var user = mUsersPool.GetFromPool();
		user.Initialise(rigidbodyMover, mOnDisableNotifierCallback);
		mUsers.Add(user);

		ObjectEventDispatcher eventDispatcher = rigidbodyMover.GetComponent<ObjectEventDispatcher>();
		if(eventDispatcher)
		{
			eventDispatcher.Dispatch<EnterWindTunnelEvent>(mEnterWindTunnelEvent);
		}

		return user;
	}

	/// <summary>
	/// Sends the exit event before Clear, because Clear nulls RigidbodyMover.
	/// </summary>
	private void RemoveUser(User user)
	{
		ObjectEventDispatcher eventDispatcher = user.RigidbodyMover.GetComponent<ObjectEventDispatcher>();
		if(eventDispatcher)
		{
			eventDispatcher.Dispatch<ExitWindTunnelEvent>(mExitWindTunnelEvent);
		}

		user.Clear();
		mUsers.Remove(user);
		mUsersPool.ReturnToPool(user, true);

		if(mUsers.Count == 0)
		{
			enabled = false;
		}
	}

	private void OnUserAddedToPart(XZAlignedWindTunnel part, RigidbodyMover rigidbodyMover)
	{
		var user = FindUser(rigidbodyMover, false);
		if(user == null)
		{
			user = AddUser(rigidbodyMover);
		}

		user.TouchingParts.Add(part);
		OnTouchingPartsUpdatedForUser(user);

		enabled = true;
	}

	private void OnUserRemovedFromPart(XZAlignedWindTunnel part, RigidbodyMover rigidbodyMover)
	{
		var user = FindUser(rigidbodyMover, false);
		if(user == null)
		{
			return;
		}

		// Leaving the only part adds an exit velocity of direction times Force times
		// ExitForceVelocityScalar, 3 × 2.25 = 6.75 with the defaults, then removes the user.
		// Otherwise one entry goes and velocity realigns to the new first part.
		if(user.TouchingParts.Count == 1)
		{
			user.RigidbodyMover.AddToExitVelocity(GetForceForUser(user) * ExitForceVelocityScalar);
			RemoveUser(user);

			return;
		}

		user.TouchingParts.Remove(part);
		OnTouchingPartsUpdatedForUser(user);
	}

	private void OnTouchingPartsUpdatedForUser(User user)
	{
		if(user.TouchingParts.Count == 0)
		{
			return;
		}

		AlignUsersVelocityToPart(user.RigidbodyMover, user.TouchingParts[0]);
	}

	/// <summary>
	/// Cancels velocity across the part's dominant axis. Direction (0.2,0,0.9) has |z| &gt; |x|, so
	/// the negated X velocity is added; equal magnitudes cancel Z instead.
	/// </summary>
	private void AlignUsersVelocityToPart(RigidbodyMover rigidbodyMover, XZAlignedWindTunnel part)
	{
		var velocity		 = rigidbodyMover.Rigidbody.velocity;
		var movementDirection = part.GetMovementDirection();
		if(Mathf.Abs(movementDirection.z) > Mathf.Abs(movementDirection.x))
		{
			rigidbodyMover.AddToVelocity(new Vector3(-velocity.x, 0.0f, 0.0f));
		}
		else
		{
			rigidbodyMover.AddToVelocity(new Vector3(0.0f, 0.0f, -velocity.z));
		}
	}

	/// <summary>
	/// Reached through the mover's OnDisableNotifier; removal here adds no exit velocity.
	/// </summary>
	private void OnUserDisabled(OnDisableNotifier onDisableNotifier)
	{
		var rigidbodyMover	= onDisableNotifier.GetComponent<RigidbodyMover>();
		var user			   = FindUser(rigidbodyMover, true);
		if(user == null)
		{
			return;
		}

		RemoveUser(user);
	}
}
