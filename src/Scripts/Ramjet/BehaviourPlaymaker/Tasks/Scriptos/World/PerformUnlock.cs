/*
 * Pays a cost to unlock a world feature through the save manager, with the world index taken from
 * the agent's UnlockHelper. The unlock type chooses its save variable name by indexing
 * WorldUnlockVarNames with the enum's integer value, so the order of that array must match the
 * enum. A missing helper, the None type and a false result from PerformUnlock each lead to
 * EndAction(false).
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Unlock...")]
[Category("Scriptos/World")]
public class PerformUnlock : ActionTask
{
    /// <summary>
    /// Defaults to None, which takes the failing branch until a real unlock type is chosen.
    /// </summary>
    public WorldUnlockState.WorldUnlockType UnlockType = WorldUnlockState.WorldUnlockType.None;
    public BBParameter<int> Cost = 0;

    protected override string info
    {
        get
        {
            return "Unlock: " + UnlockType.ToString()+" for: " + Cost + " Pagies";
        }
    }

    protected override void OnExecute()
    {
        var Helper = agent.GetComponent<UnlockHelper>();
        if (Helper!=null)
        {
            SavegameManager saveMgr = MonoBehaviourSingleton<SavegameManager>.instance;

            if (UnlockType != WorldUnlockState.WorldUnlockType.None)
            {
                // Example: an UnlockType whose integer value is 2 reads WorldUnlockVarNames[2].
                var result= saveMgr.PerformUnlock(WorldUnlockState.WorldUnlockVarNames[(int)UnlockType], Helper.WorldIndex, Cost.value);
                if (!result)
                {
                    this.EndAction(false);
                }
            }
            else
            {
                this.EndAction(false);
            }

            EndAction();
        }
        this.EndAction(false);
    }
}
