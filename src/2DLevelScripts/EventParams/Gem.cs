/*
 * Defines a gem collected event keyed by gem id. The check and wait nodes filter by that id, and
 * the dispatch node stamps the blackboard id onto the payload before the base class handles it.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

public class GemCollected : EventParams
{
    public int GemId;

    public GemCollected() { }

    public GemCollected(int gemId)
    {
        GemId = gemId;
    }
}

[Name("Check Gem Collected")]
[Category("Scriptos/Events/2DLevelEvents/Check")]
public class CheckGemCollected : CheckEventDispatcherEvent<GemCollected>
{
    public CompareMethod GemIdCompare;
    public BBParameter<int> GemId;

    protected override void OnEvent(GemCollected ev)
    {
        // With GemId as none, every collected gem passes. With EqualTo and GemId 7, gem 7 passes
        // and gem 8 is dropped without reaching base.OnEvent.
        if (GemId.isNone || OperationTools.Compare(GemId.value, ev.GemId, GemIdCompare))
        {
            base.OnEvent(ev);
        }
    }
}

[Name("Wait For Gem Collected")]
[Category("Scriptos/Events/2DLevelEvents/Wait")]
public class WaitForGemCollected : WaitForEventDispatcherEvent<GemCollected>
{
    public CompareMethod GemIdCompare;
    public BBParameter<int> GemId;

    protected override void OnEvent(GemCollected ev)
    {
        if (GemId.isNone || OperationTools.Compare(GemId.value, ev.GemId, GemIdCompare))
        {
            base.OnEvent(ev);
        }
    }

}

[Name("Dispatch Gem Collected")]
[Category("Scriptos/Events/2DLevelEvents/Dispatch")]
public class DispatchGemCollected : DispatchEvent<GemCollected>
{
    public BBParameter<int> GemId;

    protected override void OnExecute()
    {
        // The id is set before base.OnExecute so the dispatched payload carries it.
        EventParams.GemId = GemId.value;
        base.OnExecute();
    }
}
