/*
 * Applies the base class's axis locks every frame after Update.
 */
using UnityEngine;

public class ConstrainTransform : ConstrainTransformBase
{
	private void LateUpdate()
	{
		Constrain();
	}
}
