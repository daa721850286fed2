using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public class ToggleObject : ActionTask<ObjectToggle>
{
    public enum Toggle
    {
        On,
        Off,
        Toggle
    };

    public Toggle Action;

    protected override string info
    {
        // Toggle is shown without a target state, while On and Off show the enum name.
        get { return Action == Toggle.Toggle ? "Toggling Object" : "Toggling object " + Action.ToString(); }
    }

    //This is called once each time the task is enabled.
    //Call EndAction() to mark the action as finished, either in success or failure.
    //EndAction can be called from anywhere. 
    protected override void OnExecute()
    {
        switch (Action) 
        {
            case Toggle.Toggle:
                agent.ToggleObject();
                break;
            case Toggle.On:
                agent.TurnObjectOn(true);
                break;
            case Toggle.Off:
                agent.TurnObjectOn(false);
                break;
        }

        // Always reports success, whichever action was chosen.
        EndAction(true);
    }
}
