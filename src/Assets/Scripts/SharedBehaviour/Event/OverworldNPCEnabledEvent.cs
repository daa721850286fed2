/*
 * Event payload carrying NPC warp data, with an empty constructor for default creation.
 */
using JetBrains.Annotations;

[UsedImplicitly]
public class OverworldNPCEnabledEvent : EventParams
{
    public NPCWarpData NPCWarpData;

    public OverworldNPCEnabledEvent() { }
    
    public OverworldNPCEnabledEvent(NPCWarpData npcWarpData)
    {
        NPCWarpData = npcWarpData;
    }
}
