/*
 * Keeps a serialized base top speed plus a runtime-only additive modifier, and exposes their sum
 * and its ratio to the base.
 */
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(fileName = "SpeedSet", menuName = "Player/SpeedSet")]
public class SpeedSet : ScriptableObject
{
	[SerializeField] [FormerlySerializedAs("MaxSpeed")] float MaxSpeedBase;
	[System.NonSerialized] float mMaxSpeedModifier;   // I.E. temporary override.

	public float MaxSpeed
	{
		get { return MaxSpeedBase + mMaxSpeedModifier; }
	}

	public void AddMaxSpeedModifier(float modifier)
	{
		// Modifiers accumulate, so a boost is removed by adding its negated amount.
		mMaxSpeedModifier += modifier;
	}

	public float GetAccelerationLookupStretchFactor()
	{
		// For example, a base of 8 with a modifier of +2 gives 10 / 8 = 1.25.
		return MaxSpeed / MaxSpeedBase;
	}
}
