/*
 * Checks a blackboard pickup's save-game collection status against the status the graph expects,
 * and fails outright when no SavegameManager instance exists yet.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;


#pragma warning disable 0168
#pragma warning disable 0219

public class CheckPickUpStatus : ConditionTask
{
    public BBParameter<BasePickup> PickUp;
    public BBParameter<Savegame.CollectionStatus> Status;

    protected override string info
    {
        get
        {
            string info = string.Empty;
            // The label is prefixed with a warning whenever the expected status is anything other
            // than Collected.
            if (Status.value != Savegame.CollectionStatus.Collected)
            {
                info = "WARNING! ";
            }
            info += "Is " + PickUp + " " + Status + "?";
            return info;
        }
    }

    protected override bool OnCheck()
    {
        if (MonoBehaviourSingleton<SavegameManager>.instance == null)
            return false;
        return PickUp.value.GetCollectionStatus() == Status.value;
    }
}
