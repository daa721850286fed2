/*
 * Adds to the base NPC info a bee count shown as collected over maximum, each padded to two
 * digits, so 7 of 50 reads "07/50".
 */
using UnityEngine;

public class QueenBeeInfoController : NPCInfoController
{
    public UITextController BeeCount;

    /// <summary>
    /// Sets the queen bee info
    /// </summary>
    /// <param name="npcInfo"></param>
    public override void SetNPCInfo(NPCInfo npcInfo)
    {
        base.SetNPCInfo(npcInfo);

        SavegameManager savegameManager = SavegameManager.instance;
        int allBeeCount = savegameManager.GetAllBeeGuardCount();

        BeeCount.Text = string.Format("{0:00}/{1:00}", allBeeCount,
            savegameManager.collectiblesTotals.BeeGuardMaximum);
    }
}
