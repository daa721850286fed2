/*
 * After the base preparation, reshapes the spline path's control point heights around
 * GetPlayerYOffset: points 3 and 9 sit one unit below it, point 6 sits HeightAbovePlayer above it,
 * and points 1 and 8 sit level with it.
 */
using UnityEngine;

public class ChaserPathLoopAttack : ChaserPathAttackModule
{
    public float HeightAbovePlayer;

	protected override void PreparePath()
	{
		base.PreparePath();

		float playerYOffset = GetPlayerYOffset();

		SplinePath path = (SplinePath)Params.Path;
		path.Spline.SetControlPointY(3, playerYOffset - 1);
		path.Spline.SetControlPointY(9, playerYOffset - 1);
		path.Spline.SetControlPointY(6, playerYOffset + HeightAbovePlayer);
		path.Spline.SetControlPointY(1, playerYOffset);
		path.Spline.SetControlPointY(8, playerYOffset);
	}
}
