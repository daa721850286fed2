/*
 * Sets a FaceDirection component's Direction to the configured Level2DDirection when applied.
 */
using UnityEngine;

public class FaceDirectionParameters : CustomizableComponentParameters<FaceDirection>
{
	public Level2DDirection Direction;

	public override void Apply(FaceDirection prefabInstance)
	{
        prefabInstance.Direction = Direction;
	}
}
