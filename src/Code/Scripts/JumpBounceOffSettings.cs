/*
 * Optional per-object overrides for bouncing off this object: an ideal bounce point and two stat
 * sets. GetJumpBounceOffStats returns the rotated set when the jump direction is more than 5° off
 * the vertical axis, and the normal set otherwise.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class JumpBounceOffSettings : MonoBehaviour
{
	[Header("Custom Bounce From Point (Optional)")]
	[Tooltip("The best position for the player to bounce off of this gameObject from. If set the player will attempt to get close to this (without causing any noticeable visual glitches for the player). If not set, the default interpenetration calculation is used.")]
	public Transform IdealBounceFromPosition;

	[Header("Custom Bounce Off Stats (Optional)")]
	public PlayerJumpBounceOffStats JumpStatsObject;

	[Header("Custom Bounce Off Stats for when the jump direction is rotated (Optional)")]
	public PlayerJumpBounceOffStats RotatedJumpStatsObject;

	private static readonly float UseRotatedToleranceDegrees = 5f;

	public PlayerJumpBounceOffStats GetJumpBounceOffStats(Vector3 jumpDirection)
	{
		// Without rotated stats, the normal set is returned for every direction, even if it is
		// null.
		if (!RotatedJumpStatsObject)
		{
			return JumpStatsObject;
		}
		float num = Vector3.Dot(jumpDirection, Vector3.up);
		// The absolute value treats up and down alike; the constant converts radians to degrees.
		// Example: (0,1,0) gives 0°, which selects JumpStatsObject; a unit direction 45° off
		// vertical selects RotatedJumpStatsObject.
		float num2 = Mathf.Acos(Mathf.Abs(num)) * 57.29578f;
		return (!(num2 <= UseRotatedToleranceDegrees)) ? RotatedJumpStatsObject : JumpStatsObject;
	}
}
