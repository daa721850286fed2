/*
 * Passes when a given rigidbody touches a given trigger collider. While not waiting, each check
 * tests whether their bounds overlap; a miss sets waiting, which stops this polling until a
 * matching child-trigger-entered event arrives on the global dispatcher. A hit is consumed when it
 * is read, so each hit yields a single true.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;


[Name("Has Body Hit Trigger?")]
[Category("Jalretra")]
public class CheckBodyHitTrigger : ConditionTask {

	public BBParameter<Rigidbody> RigidBody;
	public BBParameter<Collider> TriggerVolume;

    private bool waiting = false;
    private bool hasHit = false;

	protected override string info{
		get {return RigidBody + " Hits " + TriggerVolume;}
	}

	private void OnChildTriggerEntered(ChildTriggerEnteredEvent childTriggerEnteredEvent)
	{		
		TriggerHitInfo hitInfo = childTriggerEnteredEvent.mInfo;
		// Both the entering body and the trigger must match the parameters; any other entry is
		// ignored.
		if (hitInfo.other.GetComponent<Rigidbody>() == RigidBody.value && hitInfo.trigger == TriggerVolume.value)
		{
			hasHit = true;
			waiting = false;
		}
	}

	public void CheckBodyRemainsInside()
	{
		if (RigidBody.value.GetComponent<Collider>().bounds.Intersects(TriggerVolume.value.bounds))
		{
			hasHit = true;			
		}
		else
		{
            waiting = true;
		}
	}

	protected override bool OnCheck (){
		if (!waiting)
		{
			CheckBodyRemainsInside();
		}
		if (hasHit)
		{
			hasHit = false;
			return true;
		}
		return hasHit;
	}

	protected override void OnEnable (){
		EventDispatcher<ChildTriggerEnteredEvent>.Subscribe(OnChildTriggerEntered);
		base.OnEnable();
	}

	protected override void OnDisable (){
		hasHit = false;
		waiting = false;
		EventDispatcher<ChildTriggerEnteredEvent>.Unsubscribe(OnChildTriggerEntered);
		base.OnDisable();
	}
}
