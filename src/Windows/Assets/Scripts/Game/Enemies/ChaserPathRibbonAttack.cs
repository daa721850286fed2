/*
 * After the base preparation, levels control points 2, 3 and 4 with GetPlayerYOffset, then sets
 * the X of points 2 and 4 to opposite values taken from the horizontal gap between point 0 and
 * point 3.
 */
using UnityEngine;

public class ChaserPathRibbonAttack : ChaserPathAttackModule
{
	protected override void PreparePath()
	{
		base.PreparePath();

		float playerYOffset = GetPlayerYOffset();

		SplinePath path = (SplinePath)Params.Path;
		path.Spline.SetControlPointY(3, playerYOffset);
		path.Spline.SetControlPointY(2, playerYOffset);
		path.Spline.SetControlPointY(4, playerYOffset);

		// set tail control points to mirror each other
		float startPointX = path.Spline.GetControlPoint(0).x;
		float tailFrontPointX = path.Spline.GetControlPoint(3).x;
		float signedHorizontalDistance = startPointX - tailFrontPointX;

		// For example, point 0 at x 5 and point 3 at x 2 give a gap of 3, so point 2 goes to x -6
		// and point 4 to x 6; these are absolute X values, not offsets from point 3.
		path.Spline.SetControlPointX(2, -signedHorizontalDistance * 2);
		path.Spline.SetControlPointX(4, signedHorizontalDistance * 2);
	}
}
