/*
 * Binds the secret revealer shot to the tonic button's press when Enable is true and unbinds it
 * when false, so a press fires the revealer only while it is bound.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Toggle Secret Revealer Enabled")]
[Category("Scriptos/Player")]
public class ToggleSecretRevealerEnabled : PlayerActionTask
{
    public BBParameter<bool>	Enable;

    protected override string info { get { return "Toggle secret revealer " + Enable; } }

    protected override void	OnExecute ()
    {
        base.OnExecute();

        if (Enable.value)
        {
            // Register and unregister pass the same method group, so the delegates compare equal
            // and a false run removes the callback that a true run added.
            mPlayerLogic.InputStore.TonicAction.RegisterOnPressedCallback(mPlayerLogic.MySecretSonar.ShootSecretRevealer);
        }
        else
        {
            mPlayerLogic.InputStore.TonicAction.UnregisterOnPressedCallback(mPlayerLogic.MySecretSonar.ShootSecretRevealer);
        }

        EndAction();
    }
}
