/*
 * Spends the given number of tokens to unlock the permanent fourth slot, sets the matching game
 * stat to 1 and the house-repair achievement, then starts saving the slot.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public class UnlockTrowzer4thSlot : ActionTask
{
    public BBParameter<int> Cost;

    protected override void OnExecute()
    {
        base.OnExecute();

        var saveMgr = MonoBehaviourSingleton<SavegameManager>.instance;
        saveMgr.SpendTrowzaTokens(Cost.value);
        DestroyableMonoBehaviourSingleton<GameStatManager>.instance.SetGameStat(EGameStats.UnlockedPermanentFourthSlot, 1);

        SystemManager.Stats.SetAchievement (EAchievements.ACHIEVEMENT_REPAIR_HOUSE);

        var coroutineHelper = MonoBehaviourSingleton<CoroutineHelper>.instance;
        // The save coroutine runs on CoroutineHelper, not on the SavegameManager, and starts only
        // after the token spend, the stat and the achievement are set.
        coroutineHelper.StartCoroutine(saveMgr.SaveSlot());
        EndAction();
    }
}
