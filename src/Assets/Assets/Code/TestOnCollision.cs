/*
 * Requires a Rigidbody and stores a start time and initial force; it defines no methods.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class TestOnCollision : MonoBehaviour
{
	public float	TimeToStart;
	public Vector3	InitialForce;
}
