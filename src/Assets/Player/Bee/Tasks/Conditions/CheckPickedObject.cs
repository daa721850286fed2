/*
 * Passes when the item held by player 0 matches CompareWith, or, with Equal false, when it
 * differs; nothing held matches a null CompareWith.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;


#pragma warning disable 0168
#pragma warning disable 0219

public class CheckPickedObject : ConditionTask
{
    public BBParameter<ThrowablePickup> CompareWith;
    public BBParameter<bool> Equal = true;
    
    protected override string info
    {
        get
        {
            string info = string.Empty;
            info += "Is Picked Object " + (!Equal.value ? "!= " : "= ") + CompareWith + "?";
            return info;
        }
    }

    protected override bool OnCheck()
    {
        var picked = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0).MyPlayerThrow.Item;
        return (Equal.value && picked == CompareWith.value) || (!Equal.value && picked != CompareWith.value);
    }
}
