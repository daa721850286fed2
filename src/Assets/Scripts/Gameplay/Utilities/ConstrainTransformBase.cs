/*
 * Locks chosen world position axes and Euler rotation axes to the values captured in Awake.
 * Subclasses decide when Constrain runs.
 */
using UnityEngine;

public abstract class ConstrainTransformBase : MonoBehaviour
{
	public bool ConstrainPosX = false;
	public bool ConstrainPosY = false;
	public bool ConstrainPosZ = false;

	public bool ConstrainRotX = false;
	public bool ConstrainRotY = false;
	public bool ConstrainRotZ = false;

	private Vector3 mPosition;
	private Vector3 mRotation;

	private void Awake()
	{
		// The values are captured only once, so locked axes keep returning to the spawn pose in
		// world space.
		mPosition = transform.position;
		mRotation = transform.rotation.eulerAngles;
	}

	protected void Constrain()
	{
		Vector3 currentPosition = transform.position;
		Vector3 currentRotation = transform.rotation.eulerAngles;

		bool constrainPosition = false;
		bool constrainRotation = false;
		if (ConstrainPosX)
		{
			currentPosition.x = mPosition.x;
			constrainPosition = true;
		}
		if (ConstrainPosY)
		{
			currentPosition.y = mPosition.y;
			constrainPosition = true;
		}
		if (ConstrainPosZ)
		{
			currentPosition.z = mPosition.z;
			constrainPosition = true;
		}

		// Example: with ConstrainRotY set and a start yaw of 90, a current rotation of (10,30,0)
		// becomes (10,90,0).
		if (ConstrainRotX)
		{
			currentRotation.x = mRotation.x;
			constrainRotation = true;
		}
		if (ConstrainRotY)
		{
			currentRotation.y = mRotation.y;
			constrainRotation = true;
		}
		if (ConstrainRotZ)
		{
			currentRotation.z = mRotation.z;
			constrainRotation = true;
		}

		// The transform is written only for flagged groups, so rotation skips the Euler round-trip
		// unless a rotation axis is locked.
		if (constrainPosition)
		{
			transform.position = currentPosition;
		}
		if (constrainRotation)
		{
			transform.rotation = Quaternion.Euler(currentRotation);
		}
	}
}
