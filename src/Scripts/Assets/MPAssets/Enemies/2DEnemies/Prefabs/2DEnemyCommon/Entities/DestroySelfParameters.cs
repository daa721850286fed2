/*
 * Holds a lifetime value and assigns it to a DestroySelf component's Life in Apply.
 */
using UnityEngine;

public class DestroySelfParameters : CustomizableComponentParameters<DestroySelf>
{
	public float Life;

	public override void Apply(DestroySelf destroySelf)
	{
		destroySelf.Life = Life;
	}
}
