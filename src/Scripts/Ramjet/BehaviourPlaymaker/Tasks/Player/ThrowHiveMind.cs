/*
 * Makes the player throw along its forward direction with the given projectile parameters.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Scriptos/Player")]
public class ThrowHiveMind : PlayerActionTask
{
    public BBParameter<ProjectileParams> Params;

    protected override void OnExecute()
    {
        base.OnExecute();

        // ReleaseEnabled is set before the throw and stays set afterwards, because this task never
        // resets it.
        mPlayerLogic.MyPlayerThrow.ReleaseEnabled=true;
        mPlayerLogic.MyPlayerThrow.ThrowWithParams(mPlayerLogic.transform.forward, Params.value, true);

        EndAction();
    }
}
