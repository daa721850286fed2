/*
 * Activates or deactivates the player's secret sonar from the blackboard Enable flag, and ends in
 * the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Toggle Secret Sonar Enabled")]
[Category("Scriptos/Player")]
public class ToggleSecretSonarEnabled : PlayerActionTask
{
    public BBParameter<bool>	Enable;

    protected override string info { get { return "Toggle secret sonar " + Enable; } }

    protected override void	OnExecute ()
    {
        base.OnExecute();

        if (Enable.value)
        {
            // This drives the sonar directly, unlike the revealer toggle, which only changes what
            // the tonic button does.
            mPlayerLogic.MySecretSonar.Activate();
        }
        else
        {
            mPlayerLogic.MySecretSonar.Deactivate();
        }

        EndAction();
    }
}
