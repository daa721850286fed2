/*
 * Extends the NPC info display with a counter of unlocked tonics over the save's tonic maximum.
 */
using UnityEngine;

public class VendiInfoController : NPCInfoController
{        
	#region Public Methods
    public override void SetNPCInfo(NPCInfo npcInfo)
    {
        base.SetNPCInfo(npcInfo);

        var saveGameManager = MonoBehaviourSingleton<SavegameManager>.instance;

        var allUnlockedTonicsCount = saveGameManager.GetAllUnlockedTonicsCount();

        // The 00 format pads both numbers to two digits, e.g. 7 of 30 shows "07/30".
        TonicCount.Text = string.Format("{0:00}/{1:00}",allUnlockedTonicsCount, saveGameManager.collectiblesTotals.TonicsMaximum);
    }
    #endregion

    public UITextController TonicCount;
}
