/*
 * Assigns its FloaterController.CustomParams to a FloaterController; Apply passes on only Params,
 * not the water or wall-check fields.
 */
using UnityEngine;

public class FloaterParameters : CustomizableComponentParameters<FloaterController>
{
	public FloaterController.CustomParams Params;
	public Transform WaterSurface;
	public LayerMask WallDetectionMask;
	public bool AutoDetect = true;
	public float WallCheckOffset = 0.5f;

	private void Awake()
	{
	}

	public override void Apply(FloaterController floater)
	{
		floater.Params = Params;
	}
}
