/*
 * Applies the base class's axis locks on every physics step.
 */
using UnityEngine;

public class ConstrainTransformFixedUpdate : ConstrainTransformBase
{
	private void FixedUpdate()
	{
		Constrain();
	}
}
