using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Updraft volumes boost players that go through them
/// </summary>
[DisallowMultipleComponent]
[RequireComponent(typeof(BoxCollider))]
public class UpdraftVolume : MonoBehaviour
{
	public DevBool IsLoggingEnterExitEnabled;
	public DevBool IsBoostScreenLogEnabled;
	//--------------------------------------------------------------------------

	public UpdraftVolumeSettings UpdraftVolumeSettings;

    //--------------------------------------------------------------------------

    [Header("Interpolator")]
	public ETweens InterpolatorType = ETweens.Linear;

	//--------------------------------------------------------------------------
	
	private BoxCollider mCollider;
	
	//--------------------------------------------------------------------------

	private TweenInterpolator mInterpolator;
	
	//--------------------------------------------------------------------------
	// Mover things
	private List<UpdraftVolumeMover> mUsers = new List<UpdraftVolumeMover>(5);

	/// <summary>
	/// Cached once, so Subscribe and Unsubscribe receive the same delegate instance.
	/// </summary>
	private System.Action<OnDisableNotifier> mOnDisableNotifierCallback = null;

	//--------------------------------------------------------------------------

	private void Awake()
	{
		mCollider = this.GetComponentWithAssert<BoxCollider>();	
		mInterpolator = TweenInterpolator.CreateInterpolator(InterpolatorType);
		mOnDisableNotifierCallback = OnUserDisabled;
		//NB: Keep disabled until we are enabled by a mover
		enabled = false;
	}

	//--------------------------------------------------------------------------
	
	private void OnTriggerEnter(Collider other)
	{
		// Trigger colliders are ignored, so only solid bodies are boosted.
		if (other.isTrigger)
			return;
		
		//  NB: Only things with movement enabled will be affected by updraft volumes
		UpdraftVolumeMover updraftVolumeMover = other.GetComponent<UpdraftVolumeMover>();
		// A mover with several solid colliders is added and registered once per collider. Each
		// exit removes one entry.
		if (!updraftVolumeMover)
			return;

		// Register
		updraftVolumeMover.RegisterController();

		// Get notified when it gets disabled
		OnDisableNotifier onDisableNotifier = updraftVolumeMover.GetComponentWithAssert<OnDisableNotifier>();
		// A mover disabled inside the volume sends no exit, so its disable notice removes it
		// instead.
		onDisableNotifier.Subscribe(mOnDisableNotifierCallback);

		// Track it
		mUsers.Add(updraftVolumeMover);

		// We now have at least one mover to update
		enabled = true;
	}

	//--------------------------------------------------------------------------
	
	private void OnTriggerExit(Collider other)
	{
		if (other.isTrigger)
			return;
		
		UpdraftVolumeMover updraftVolumeMover = other.GetComponent<UpdraftVolumeMover>();
		if (!updraftVolumeMover)
			return;

		// UnRegister
		updraftVolumeMover.UnregisterController();

		// Stop monitoring
		OnDisableNotifier onDisableNotifier = updraftVolumeMover.GetComponentWithAssert<OnDisableNotifier>();
		onDisableNotifier.Unsubscribe(mOnDisableNotifierCallback);

		// Stop tracking
		mUsers.Remove(updraftVolumeMover);

		// Disable if we no longer have and movers
		enabled = mUsers.Count > 0;
	}

	//--------------------------------------------------------------------------
	
	private void OnDisable()
	{
		// Skipped while paused, so movers stay registered across a pause.
		if (Singleton<PauseController>.instance.IsPaused)
		{
			return;
		}

		//  Stop subscriptions to OnDisableNotifier of each Mover
		for (int i = 0; i < mUsers.Count; i++)
		{
			UpdraftVolumeMover updraftVolumeMover = mUsers[i];
			OnDisableNotifier onDisableNotifier = updraftVolumeMover.GetComponentWithAssert<OnDisableNotifier>();
			onDisableNotifier.Unsubscribe(mOnDisableNotifierCallback);
			updraftVolumeMover.UnregisterController();
		}

		// Clear all movers
		mUsers.Clear();
	}

	//--------------------------------------------------------------------------
	
	private void FixedUpdate()
	{
		// Runs only while at least one mover is tracked, because the component is disabled
		// otherwise.
		for (int i = 0; i < mUsers.Count; i++)
		{
			UpdraftVolumeMover updraftVolumeMover = mUsers[i];
			
			// Work out normalised position along the box collider
			float normalisedPosition = GetNormalisedPosition(updraftVolumeMover.transform.position);

			// Boost - Let the Mover work out how to apply it
			updraftVolumeMover.ApplyUpdraftFixedUpdateBoost(this.UpdraftVolumeSettings, normalisedPosition);

		}
	}

	//--------------------------------------------------------------------------

	public float GetForce(Vector3 position)
	{
		float normalisedPosition = GetNormalisedPosition(position);
		return GetForceForNormalisedPosition(normalisedPosition);
	}

	//--------------------------------------------------------------------------

	public float GetForceForNormalisedPosition(float normalisedPosition)
	{
		// The value goes from BoostStart at the bottom (0) to BoostEnd at the top (1), shaped by
		// InterpolatorType.
		return Mathf.Lerp(this.UpdraftVolumeSettings.BoostStart, 
						  this.UpdraftVolumeSettings.BoostEnd, 
						  mInterpolator.GetT(normalisedPosition, 1f, InterpolatorType));
	}

	//--------------------------------------------------------------------------
	
	private float GetVolumeLength()
	{
		// Local size along z, which matches the local point from InverseTransformPoint. The
		// collider's center offset is not used.
		return mCollider.size.z;
	}
	
	//--------------------------------------------------------------------------

	private float GetNormalisedPosition(Vector3 position)
	{
		// Convert world position to local position                                                
		position = transform.InverseTransformPoint(position);

		// NB: Offset position from centre of volume collider (NB: This assume the pivot of the updraft is its central cross section)        
		position.z = position.z + (GetVolumeLength() * 0.5f);

		// Normalise position along collider from 0..1 (NB: Allow to go beyond these bounds)
		position.z = position.z / GetVolumeLength();

		// For example, with length 10, local z of -5 gives 0, z of 0 gives 0.5, z of 5 gives 1 and
		// z of 7 gives 1.2.
		return position.z;
	}
	
	//--------------------------------------------------------------------------

	private void OnUserDisabled(OnDisableNotifier onDisableNotifier)
	{
		// Unsubscribed first, so a disable notice is handled only once per subscription.
		onDisableNotifier.Unsubscribe(mOnDisableNotifierCallback);
		
		UpdraftVolumeMover updraftVolumeMover = onDisableNotifier.GetComponent<UpdraftVolumeMover>();
		updraftVolumeMover.UnregisterController();
		
		mUsers.Remove(updraftVolumeMover);

		// Disable if we no longer have and movers
		enabled = mUsers.Count > 0;
	}
}
