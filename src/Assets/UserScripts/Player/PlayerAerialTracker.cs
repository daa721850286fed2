/*
 * Tracks whether the player is airborne using events from the player's ObjectEventDispatcher.
 * Entering water, grapple cannon, netting, zipwire, rope, ground, wall stick or freefall clears
 * IsInAir and dispatches ExitAirEvent. Leaving any of them sets IsInAir and dispatches
 * EnterAirEvent. Every exit except leaving the ground also dispatches PlayerReEnterAirEvent, and
 * leaving water does nothing while grounded. MyStart must run before these events arrive, and
 * MyOnDestroy must be called to undo its subscriptions.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class PlayerAerialTracker
{
	/// <summary>
	/// False until the first enter-air event, so the player counts as not airborne at start.
	/// </summary>
	public bool IsInAir { get; private set; }

	private PlayerGround mPlayerGround;
	private ObjectEventDispatcher mObjectEventDispatcher;

	/// <summary>
	/// A single instance is reused for every re-enter dispatch.
	/// </summary>
	private PlayerReEnterAirEvent mPlayerReEnterAirEvent = new PlayerReEnterAirEvent();

	/// <summary>
	/// Subscribes seventeen event types; eight call ExitAir, and the rest call EnterAir, most of
	/// them followed by ReEnterAir.
	/// </summary>
	public void MyStart(PlayerGround playerGround, ObjectEventDispatcher objectEventDispatcher)
	{
		mPlayerGround = playerGround;
		mObjectEventDispatcher = objectEventDispatcher;

		mObjectEventDispatcher.Subscribe<EnterSubmergedInWaterEvent>(OnEnterSubmergedInWaterEvent);
		mObjectEventDispatcher.Subscribe<EnterGrappleCannonEvent>(OnEnterGrappleCannonEvent);
		mObjectEventDispatcher.Subscribe<EnterNettingEvent>(OnEnterNettingEvent);
		mObjectEventDispatcher.Subscribe<EnterZipwireEvent>(OnEnterZipwireEvent);
		mObjectEventDispatcher.Subscribe<EnterSwingingRopeEvent>(OnEnterSwingingRopeEvent);
		mObjectEventDispatcher.Subscribe<EnterGroundedEvent>(OnEnterGroundedEvent);
		mObjectEventDispatcher.Subscribe<EnterWallStuckEvent>(OnEnterWallStuckEvent);
		mObjectEventDispatcher.Subscribe<PlayerEnterFreefallEvent>(OnPlayerEnterFreefallEvent);
		mObjectEventDispatcher.Subscribe<ExitSubmergedInWaterEvent>(OnExitSubmergedInWaterEvent);
		mObjectEventDispatcher.Subscribe<PlayerBounceOffEvent>(OnPlayerBounceOffEvent);
		mObjectEventDispatcher.Subscribe<ExitGrappleCannonEvent>(OnExitGrappleCannonEvent);
		mObjectEventDispatcher.Subscribe<ExitNettingEvent>(OnExitNettingEvent);
		mObjectEventDispatcher.Subscribe<ExitZipwireEvent>(OnExitZipwireEvent);
		mObjectEventDispatcher.Subscribe<ExitSwingingRopeEvent>(OnExitSwingingRopeEvent);
		mObjectEventDispatcher.Subscribe<ExitGroundedEvent>(OnExitGroundedEvent);
		mObjectEventDispatcher.Subscribe<ExitWallStuckEvent>(OnExitWallStuckEvent);
		mObjectEventDispatcher.Subscribe<PlayerExitFreefallEvent>(OnPlayerExitFreefallEvent);
	}

	/// <summary>
	/// Unsubscribes the same seventeen types with the same handlers as MyStart; a type added there
	/// must be added here too.
	/// </summary>
	public void MyOnDestroy()
	{
		mObjectEventDispatcher.Unsubscribe<EnterSubmergedInWaterEvent>(OnEnterSubmergedInWaterEvent);
		mObjectEventDispatcher.Unsubscribe<EnterGrappleCannonEvent>(OnEnterGrappleCannonEvent);
		mObjectEventDispatcher.Unsubscribe<EnterNettingEvent>(OnEnterNettingEvent);
		mObjectEventDispatcher.Unsubscribe<EnterZipwireEvent>(OnEnterZipwireEvent);
		mObjectEventDispatcher.Unsubscribe<EnterSwingingRopeEvent>(OnEnterSwingingRopeEvent);
		mObjectEventDispatcher.Unsubscribe<EnterGroundedEvent>(OnEnterGroundedEvent);
		mObjectEventDispatcher.Unsubscribe<EnterWallStuckEvent>(OnEnterWallStuckEvent);
		mObjectEventDispatcher.Unsubscribe<PlayerEnterFreefallEvent>(OnPlayerEnterFreefallEvent);
		mObjectEventDispatcher.Unsubscribe<ExitSubmergedInWaterEvent>(OnExitSubmergedInWaterEvent);
		mObjectEventDispatcher.Unsubscribe<PlayerBounceOffEvent>(OnPlayerBounceOffEvent);
		mObjectEventDispatcher.Unsubscribe<ExitGrappleCannonEvent>(OnExitGrappleCannonEvent);
		mObjectEventDispatcher.Unsubscribe<ExitNettingEvent>(OnExitNettingEvent);
		mObjectEventDispatcher.Unsubscribe<ExitZipwireEvent>(OnExitZipwireEvent);
		mObjectEventDispatcher.Unsubscribe<ExitSwingingRopeEvent>(OnExitSwingingRopeEvent);
		mObjectEventDispatcher.Unsubscribe<ExitGroundedEvent>(OnExitGroundedEvent);
		mObjectEventDispatcher.Unsubscribe<ExitWallStuckEvent>(OnExitWallStuckEvent);
		mObjectEventDispatcher.Unsubscribe<PlayerExitFreefallEvent>(OnPlayerExitFreefallEvent);
	}

	private void OnEnterSubmergedInWaterEvent(EnterSubmergedInWaterEvent eventParams)
	{
		ExitAir();
	}

	private void OnEnterGrappleCannonEvent(EnterGrappleCannonEvent eventParams)
	{
		ExitAir();
	}

	private void OnEnterNettingEvent(EnterNettingEvent eventParams)
	{
		ExitAir();
	}

	private void OnEnterZipwireEvent(EnterZipwireEvent eventParams)
	{
		ExitAir();
	}

	private void OnEnterSwingingRopeEvent(EnterSwingingRopeEvent eventParams)
	{
		ExitAir();
	}

	private void OnEnterGroundedEvent(EnterGroundedEvent eventParams)
	{
		ExitAir();
	}

	private void OnExitSubmergedInWaterEvent(ExitSubmergedInWaterEvent obj)
	{
		// Surfacing onto ground must not report air, so the grounded check comes first.
		if (mPlayerGround.IsGrounded)
			return;

		EnterAir();
		// EnterAir runs first, so PlayerReEnterAirEvent listeners already see IsInAir as true.
		ReEnterAir();
	}

	private void OnPlayerBounceOffEvent(PlayerBounceOffEvent obj)
	{
		EnterAir();
		ReEnterAir();
	}

	private void OnExitGrappleCannonEvent(ExitGrappleCannonEvent obj)
	{
		EnterAir();
		ReEnterAir();
	}

	private void OnExitNettingEvent(ExitNettingEvent obj)
	{
		EnterAir();
		ReEnterAir();
	}

	private void OnExitZipwireEvent(ExitZipwireEvent obj)
	{
		EnterAir();
		ReEnterAir();
	}

	private void OnExitSwingingRopeEvent(ExitSwingingRopeEvent obj)
	{
		EnterAir();
		ReEnterAir();
	}

	private void OnExitGroundedEvent(ExitGroundedEvent eventParams)
	{
		// Leaving the ground is the only exit that skips ReEnterAir, so re-entry listeners hear
		// only about returns from the other states.
		EnterAir();
	}

	private void OnExitWallStuckEvent(ExitWallStuckEvent obj)
	{
		EnterAir();
		ReEnterAir();
	}

	private void OnEnterWallStuckEvent(EnterWallStuckEvent obj)
	{
		ExitAir();
	}

	private void ReEnterAir()
	{
		mObjectEventDispatcher.Dispatch(mPlayerReEnterAirEvent);
	}

	private void EnterAir()
	{
		// The old value is not checked, so an exit while already airborne, such as a bounce
		// mid-jump, dispatches EnterAirEvent again.
		IsInAir = true;
		mObjectEventDispatcher.Dispatch<EnterAirEvent>();
	}

	private void ExitAir()
	{
		IsInAir = false;
		mObjectEventDispatcher.Dispatch<ExitAirEvent>();
	}

	private void OnPlayerEnterFreefallEvent(PlayerEnterFreefallEvent ev)
	{
		// Entering freefall counts as leaving the air here, and leaving freefall puts the player
		// back in it.
		ExitAir();
	}

	private void OnPlayerExitFreefallEvent(PlayerExitFreefallEvent ev)
	{
		EnterAir();
		ReEnterAir();
	}
}
