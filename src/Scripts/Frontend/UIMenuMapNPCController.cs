/*
 * Map marker for an NPC. HasInteracted is true when the NPC has no interaction stat (NONE), or
 * when that stat's current value is at least 1.
 */
using UnityEngine.EventSystems;

public class UIMenuMapNPCController : UIMenuMapItemController, ISelectHandler, ICancelHandler, ISubmitHandler
{
	public NPCInfo NPCInfo;

	public int NPCPositionOrderIndex;

	public bool HasInteracted()
	{
		if (NPCInfo.NPCInteractionStat == EGameStats.NONE)
		{
			return true;
		}
		return DestroyableMonoBehaviourSingleton<GameStatManager>.instance.GetCurrentValue(NPCInfo.NPCInteractionStat) >= 1;
	}
}
