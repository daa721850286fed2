/*
 * In Awake, sets the Rigidbody's center of mass to CenterOfMass's position in local space, or to
 * the local origin if it is unset.
 */
using UnityEngine;

public class RigidbodyCenterOfMass : MonoBehaviour
{

	public Transform CenterOfMass;

	private void Awake()
	{
		var body = this.GetComponentWithAssert<Rigidbody>();
		body.centerOfMass = CenterOfMass ? transform.InverseTransformPoint(CenterOfMass.position) : Vector3.zero;	
	}
}
