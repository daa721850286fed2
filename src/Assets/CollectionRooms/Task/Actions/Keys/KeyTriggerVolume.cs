/*
 * Waits until the agent KeyLock's key object enters the chosen trigger collider, then ends
 * successfully. Child-trigger events are listened to from OnExecute until OnStop, so only entries
 * that happen while the action runs count.
 */
using ParadoxNotion.Design;

[Category("Scriptos"), Name("Key Trigger Volume")]
public class KeyTriggerVolume : NodeCanvas.Framework.ActionTask
{

    public NodeCanvas.Framework.BBParameter<UnityEngine.Collider> TriggerVolume;

    private KeyLock mKeyLock;
    private ChildTriggerVolume mChildTriggerVolume;

    protected override string info
    {
        get
        {
            return "Key Hit " + TriggerVolume;
        }
    }

    protected override string OnInit()
    {
        mChildTriggerVolume = TriggerVolume.value.GetComponent<ChildTriggerVolume>();
        mKeyLock = agent.GetComponent<KeyLock>();
        return null;
    }

    private void OnChildTriggerEntered(ChildTriggerEnteredEvent ev)
    {

        // Entry events from every child trigger arrive here, so those for other colliders are
        // dropped.
        if (!ev.mInfo.trigger.Equals(TriggerVolume.value))
        {
            return;
        }


        // With no key assigned there is nothing to match, so the action keeps waiting.
        if (!mKeyLock.Key)
        {
            return;
        }

        if ((ev.mInfo.other.gameObject == mKeyLock.Key.gameObject) && (ev.mInfo.trigger == TriggerVolume.value))
        {
            EndAction();
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        EventDispatcher<ChildTriggerEnteredEvent>.Subscribe(OnChildTriggerEntered);
    }

    protected override void OnStop()
    {
        EventDispatcher<ChildTriggerEnteredEvent>.Unsubscribe(OnChildTriggerEntered);
        base.OnStop();
    }

}
