/*
 * Event payload naming the overworld area just entered. Alongside it is a NodeCanvas action that
 * raises the same event from a graph, taking the area from a blackboard parameter.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public class OverworldAreaEntranceEvent : EventParams
{
    public OverworldAreaData OverworldArea;

    public OverworldAreaEntranceEvent() { }

    public OverworldAreaEntranceEvent(OverworldAreaData overworldArea)
    {
        OverworldArea = overworldArea;
    }
}

[Name("Dispatch Upon Entering a new area of the Overworld")]
[Category("Scriptos/Events/OverworldEvents/Dispatch")]
public class DispatchOverworldAreaEntranceEvent : DispatchEvent<OverworldAreaEntranceEvent>
{
    public BBParameter<OverworldAreaData> OverworldArea;

    protected override void OnExecute()
    {
        // The blackboard value is copied into the payload before the base action runs, so the
        // payload holds the current area.
        EventParams.OverworldArea = OverworldArea.value;

        base.OnExecute();
    }
}
