/*
 * Lets an action task serve as a condition: each check runs the action once and passes only on
 * Success. Events this task is asked to send are held in a list for GetCachedEvents instead of
 * going out.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using System.Collections.Generic;

[Name("Action As Condition")]
public class ActionAsCondition : ConditionTask{

	public ActionTask Action;

	protected override string info{
		get {return string.Empty + Action;}
	}

	protected override string OnInit(){
		if(Action != null){
			// Binds the wrapped action to this task and to the owner system before it is first
			// run.
			Action.SetOwningTask(this);
			Action.SetOwnerSystem(ownerSystem);
		}
		return null;
	}

	protected override bool OnCheck(){
		if(Action.ExecuteAction(agent, blackboard) == Status.Success){
			return true;
		}
		return false;
	}

	protected override void OnDisable(){
		// An action that is still running is ended as failed when the condition is disabled.
		if(Action != null && Action.isRunning){
			Action.EndAction(false);
		}
	}

	List<EventData> mCachedEvents = new List<EventData>(); // To hold our cached events
    protected override void SendEvent(EventData eventData) {
        mCachedEvents.Add(eventData);
    }

    public List<EventData> GetCachedEvents() {
        return mCachedEvents;
    }

    public void ClearCachedEvents() {
        if (mCachedEvents.Count > 0) {
            mCachedEvents.Clear();
        }
    }
}
