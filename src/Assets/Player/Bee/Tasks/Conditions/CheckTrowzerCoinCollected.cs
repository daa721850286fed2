/*
 * Passes only when the token with this Identifier, looked up for the current level state, is
 * marked Collected.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;


#pragma warning disable 0168
#pragma warning disable 0219

public class CheckTrowzerCoinCollected : ConditionTask
{
    public BBParameter<int> Identifier;

    protected override bool OnCheck()
    {
        return MonoBehaviourSingleton<SavegameManager>.instance.GetCollectTrowzaToken(Identifier.value, DestroyableMonoBehaviourSingleton<WorldInfo>.instance.levelState) == Savegame.CollectionStatus.Collected;
    }
}
