/*
 * NPC warp point that dispatches an OverworldNPCEnabledEvent carrying itself each time it is
 * enabled.
 */
using UnityEngine;

public class NPCWarpData : OverworldWarpData
{
    public ECharacters NPCIndex;

    /// <summary>
    /// One event object is reused for every dispatch, and its NPCWarpData field is overwritten each
    /// time.
    /// </summary>
    private OverworldNPCEnabledEvent mOverworldNPCEnabledEvent = new OverworldNPCEnabledEvent();

    void OnEnable()
    {
        mOverworldNPCEnabledEvent.NPCWarpData = this;
        EventDispatcher<OverworldNPCEnabledEvent>.Dispatch(mOverworldNPCEnabledEvent);
    }
}
