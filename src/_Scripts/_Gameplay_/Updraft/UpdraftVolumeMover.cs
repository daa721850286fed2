/*
 * Counts the volumes currently affecting this object through RegisterController and
 * UnregisterController, clamped at zero. It receives boosts from UpdraftVolume's FixedUpdate, each
 * copying that volume's settings into its own and collapsing BoostStart and BoostEnd to a single
 * force for the given position.
 */
using UnityEngine;

public class UpdraftVolumeMover : MonoBehaviour
{
	public DevBool IsLoggingEnabled;
	//--------------------------------------------------------------------------

	public UpdraftVolumeSettings UpdraftVolumeSettings;
	
	//--------------------------------------------------------------------------

	private int mNumberOfControllers;

	//--------------------------------------------------------------------------

	public bool IsUpdraftActive()
	{
		return mNumberOfControllers > 0;
	}

	//--------------------------------------------------------------------------

	public void RegisterController()
	{
		// Enables updating; nothing in this class disables it again.
		mNumberOfControllers++;

		// Starting updating
		enabled = true;
	}

	//--------------------------------------------------------------------------
	
	public void UnregisterController()
	{
		mNumberOfControllers--;
		if (mNumberOfControllers < 0)
		{
			mNumberOfControllers = 0;
		}
	}

	//--------------------------------------------------------------------------
	
	public virtual void ApplyUpdraftFixedUpdateBoost(UpdraftVolumeSettings updraftVolumeSettings, float normalisedBoost)
	{
		// Work out the boost here and clone the settings
		this.UpdraftVolumeSettings.Set(updraftVolumeSettings);
		// Example: BoostStart 28, BoostEnd 22 and position 0.5 give 25; Mathf.Lerp clamps, so
		// positions past 0..1 give 28 or 22.
		float boostForce = Mathf.Lerp(updraftVolumeSettings.BoostStart, updraftVolumeSettings.BoostEnd, normalisedBoost);

		// Now just use the boostForce calculated here
		this.UpdraftVolumeSettings.BoostStart = this.UpdraftVolumeSettings.BoostEnd = boostForce;
	}
}
