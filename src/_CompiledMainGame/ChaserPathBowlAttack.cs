/// <summary>
/// After the base path setup, sets the Y of bowl spline control points 1 through 5 to the player's
/// capped height offset; Params.Path must be a SplinePath or the cast throws.
/// </summary>
public class ChaserPathBowlAttack : global::ChaserPathAttackModule
{
	protected override void PreparePath ()
	{
		base.PreparePath ();

		float playerYOffset = GetPlayerYOffset ();

		SplinePath bowlPath = (SplinePath) Params.Path;
		bowlPath.Spline.SetControlPointY (3, playerYOffset);
		bowlPath.Spline.SetControlPointY (1, playerYOffset);
		bowlPath.Spline.SetControlPointY (2, playerYOffset);
		bowlPath.Spline.SetControlPointY (4, playerYOffset);
		bowlPath.Spline.SetControlPointY (5, playerYOffset);
	}
}
