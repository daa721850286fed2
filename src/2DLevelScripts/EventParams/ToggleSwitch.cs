/*
 * Defines toggle switch activated and deactivated events keyed by switch id, with check, wait and
 * dispatch nodes for both. The dispatch nodes stamp the blackboard id onto the payload before
 * their base runs. The check and wait nodes forward only events whose id satisfies the comparison.
 * The activated check and dispatch nodes also extend their info text with the configured switch
 * parameter.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

public class ToggleSwitchActivated : EventParams
{
    public int SwitchId;

    public ToggleSwitchActivated() { }

    public ToggleSwitchActivated(int switchId)
    {
        SwitchId = switchId;
    }
}

[Name("Check Toggle Switch Activated")]
[Category("Scriptos/Events/2DLevelEvents/Check")]
public class CheckToggleSwitchActivated : CheckEventDispatcherEvent<ToggleSwitchActivated>
{
    public CompareMethod SwitchIdCompare;
    public BBParameter<int> SwitchId;

    /// <summary>
    /// The base info text is extended with the SwitchId parameter's string form, so the label shows
    /// which switch the node listens for.
    /// </summary>
    protected override string info
    {
        get
        {
            // This uses string concatenation, so the parameter's ToString supplies the text after
            // the separator.
            return base.info + " : " + SwitchId;
        }
    }

    protected override void OnEvent(ToggleSwitchActivated ev)
    {
        // A SwitchId of none accepts every toggle. With GreaterOrEqualTo and SwitchId 3, an event
        // from switch 1 passes because 3 >= 1.
        if (SwitchId.isNone || OperationTools.Compare(SwitchId.value, ev.SwitchId, SwitchIdCompare))
        {
            base.OnEvent(ev);
        }
    }
}

[Name("Wait For Toggle Switch Activated")]
[Category("Scriptos/Events/2DLevelEvents/Wait")]
public class WaitForToggleSwitchActivated : WaitForEventDispatcherEvent<ToggleSwitchActivated>
{
    public CompareMethod SwitchIdCompare;
    public BBParameter<int> SwitchId;

    protected override void OnEvent(ToggleSwitchActivated ev)
    {
        if (SwitchId.isNone || OperationTools.Compare(SwitchId.value, ev.SwitchId, SwitchIdCompare))
        {
            base.OnEvent(ev);
        }
    }

}

[Name("Dispatch Toggle Switch Activated")]
[Category("Scriptos/Events/2DLevelEvents/Dispatch")]
public class DispatchToggleSwitchActivated : DispatchEvent<ToggleSwitchActivated>
{
    public BBParameter<int> SwitchId;

    /// <summary>
    /// This extends the info text the same way as the check node, showing the id that will be sent.
    /// </summary>
    protected override string info
    {
        get
        {
            return base.info + " : " + SwitchId;
        }
    }

    protected override void OnExecute()
    {
        // The id is set before base.OnExecute so the dispatched payload carries it.
        EventParams.SwitchId = SwitchId.value;
        base.OnExecute();
    }
}


/// <summary>
/// This mirrors ToggleSwitchActivated, but as a separate type, so its nodes are distinct from the
/// activated ones.
/// </summary>
public class ToggleSwitchDeactivated : EventParams
{
    public int SwitchId;

    public ToggleSwitchDeactivated() { }

    public ToggleSwitchDeactivated(int switchId)
    {
        SwitchId = switchId;
    }
}

[Name("Check Toggle Switch Deactivated")]
[Category("Scriptos/Events/2DLevelEvents/Check")]
public class CheckToggleSwitchDeactivated : CheckEventDispatcherEvent<ToggleSwitchDeactivated>
{
    public CompareMethod SwitchIdCompare;
    public BBParameter<int> SwitchId;

    protected override void OnEvent(ToggleSwitchDeactivated ev)
    {
        // The filter works the same way as for activation: a none SwitchId passes everything, and
        // otherwise SwitchIdCompare decides.
        if (SwitchId.isNone || OperationTools.Compare(SwitchId.value, ev.SwitchId, SwitchIdCompare))
        {
            base.OnEvent(ev);
        }
    }
}

[Name("Wait For Toggle Switch Deactivated")]
[Category("Scriptos/Events/2DLevelEvents/Wait")]
public class WaitForToggleSwitchDeactivated : WaitForEventDispatcherEvent<ToggleSwitchDeactivated>
{
    public CompareMethod SwitchIdCompare;
    public BBParameter<int> SwitchId;

    protected override void OnEvent(ToggleSwitchDeactivated ev)
    {
        if (SwitchId.isNone || OperationTools.Compare(SwitchId.value, ev.SwitchId, SwitchIdCompare))
        {
            base.OnEvent(ev);
        }
    }

}

[Name("Dispatch Toggle Switch Deactivated")]
[Category("Scriptos/Events/2DLevelEvents/Dispatch")]
public class DispatchToggleSwitchDeactivated : DispatchEvent<ToggleSwitchDeactivated>
{
    public BBParameter<int> SwitchId;

    protected override void OnExecute()
    {
        // The id is copied in before the base call, so the base sees this execution's value.
        EventParams.SwitchId = SwitchId.value;
        base.OnExecute();
    }
}
