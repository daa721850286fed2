/*
 * Drives an RTPC from how far a tracked target is from the centre of this object's sphere trigger.
 * Update runs only while the component is enabled, which any collider's trigger enter turns on and
 * any trigger exit turns off.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class FalloffToRTPC : MonoBehaviour
{
	public AK.Wwise.RTPC RTPC;
	public AnimationCurve FalloffCurve;

	[MinValue(0.0f)]
	public float Volume;

    private SphereCollider      mCollider;
    private TargetTracker       mTargetTracker;

    private void Awake()
    {
        mCollider = this.GetComponentWithAssert<SphereCollider>();
        mTargetTracker = this.GetComponentWithAssert<TargetTracker>();
    }

	private void OnTriggerEnter(Collider other)
	{
		this.enabled = true;
	}

	private void OnTriggerExit(Collider other)
	{
		this.enabled = false;
	}

	private void Update()
	{
		Vector3 sphereCenter = base.transform.TransformPoint(mCollider.center);
		float distance = Vector3.Distance(mTargetTracker.GetAsTransform().position, sphereCenter);
		// Distance is measured in units of the radius, so a target 2 units from the centre of a
		// radius-4 sphere gives 0.5, which the curve maps and Volume then scales.
		float normalisedDistance = distance / mCollider.radius;
		AudioEngine.SetRTPCValue(RTPC.ID, FalloffCurve.Evaluate(normalisedDistance) * Volume, this.gameObject);
	}
}
