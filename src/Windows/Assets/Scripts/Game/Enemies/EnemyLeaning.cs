/*
 * Accumulates lean values from the displacements passed to Apply, decaying them by RotationDrag on
 * each call, and writes them to the animator's X and Y floats every frame.
 */
using System;
using UnityEngine;

public class EnemyLeaning : EnemyExtension<EnemyController>, IResettable
{
	static readonly int sXHash = Animator.StringToHash("X");
	static readonly int sYHash = Animator.StringToHash("Y");

	[Range(0f, 1f)]
	public float RotationDrag;
	public float RotationSmoothness = 3f;

	public float XRotation { get; private set; }
	public float YRotation { get; private set; }

	public void DoReset()
	{
		XRotation = 0;
		YRotation = 0;
    }

	public void Apply(Vector3 displacement)
	{
		// With drag 0.1, smoothness 3 and a steady x of 0.2, X settles at 0.6/0.1 = 6; with drag 0
		// it never decays.
		XRotation *= (1 - RotationDrag);
		YRotation *= (1 - RotationDrag);

		XRotation += displacement.x * RotationSmoothness;
		YRotation += displacement.y * RotationSmoothness;
	}

	void Update()
	{
		EnemyController.Animator.SetFloat(sXHash, XRotation);
		EnemyController.Animator.SetFloat(sYHash, YRotation);
	}
}
