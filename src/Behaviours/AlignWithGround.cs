/*
 * Each frame tilts the object so its up axis follows the ground normal from a ground detector. The
 * detector comes from the assigned getter when one is set, or else from a component on this object
 * that is looked up once in Awake.
 */
using UnityEngine;

public class AlignWithGround : MonoBehaviour
{
	public GroundDetectorGetter GroundDetectorGetter;

	IGroundDetector mGroundDetector;
	Quaternion mStartLocalRotation;

	Vector3 mStartLocalPosition;

	private void Awake()
	{
		if (!this.GroundDetectorGetter)
		{
			mGroundDetector = this.GetComponentWithAssert<IGroundDetector>();
		}

		mStartLocalRotation = transform.localRotation;
		mStartLocalPosition = transform.localPosition;
	}

	private void Update()
	{
		// reorient our local rotation
		transform.localRotation = mStartLocalRotation;
		Vector3 newNormal = GetGroundDetector().GetGroundNormal();

		// calculate diff rotation from up to our local rotation
		Quaternion startUpRotation = Quaternion.FromToRotation(transform.up, Vector3.up);
		Quaternion localToOrigin = transform.rotation * startUpRotation;

		Quaternion toNewRotation = Quaternion.FromToRotation(Vector3.up, newNormal);
		// Adds the rotation that turns world up onto the current ground normal.
		localToOrigin = toNewRotation * localToOrigin;

		// orient our local rotation against this diff
		transform.rotation = localToOrigin;

		// Applies the change in local rotation to the starting local offset, so the object swings
		// around its parent's origin instead of keeping a fixed offset while it tilts.
		transform.localPosition = transform.localRotation * Quaternion.Inverse(mStartLocalRotation) * mStartLocalPosition;
	}

	IGroundDetector GetGroundDetector()
	{
		if (this.GroundDetectorGetter)
		{
			return this.GroundDetectorGetter.GroundDetector;
		}

		return mGroundDetector;
	}
}
