/*
 * An action that stays running until the chosen player's Rewired input reports any button, or
 * activity on axis 0 or 1, and then succeeds.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Input")]
public class WaitForAnyInput : ActionTask
{
    public PlayerType playerType;

    protected override void OnExecute()
    {
        base.OnExecute();

        // The check also runs on execute, so input that is already present ends the task without
        // waiting a frame.
        CheckForAnyInput();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        CheckForAnyInput();
    }

    private void CheckForAnyInput()
    { 
        Rewired.Player inputHandler = SystemManager.instance.GetInput(playerType);

        if (inputHandler.GetAnyButton() == true)
        {
            EndAction(true);
        }

        if (inputHandler.GetAxisTimeActive(0) > 0.0f || inputHandler.GetAxisTimeActive(1) > 0.0f)
        {
            EndAction(true);
        }
    }
}
