/*
 * Base condition that passes when an event of type T is raised, either on the agent's
 * ObjectEventDispatcher or on the global static dispatcher. Its check always returns false; the
 * pass comes only from OnEvent calling YieldReturn(true).
 */
using NodeCanvas.Framework;

public abstract class CheckEventDispatcherEvent<T> : ConditionTask where T : EventParams, new()
{
	public EventDispatcherType EventDispatcher;

	private bool mSubscribedToEvent = false;
	protected ObjectEventDispatcher mObjectEventDispatcher = null;
	private EventDispatcher<T>.EventCallback mEventCallback = null;

	protected override string OnInit() {
		// OnInit must run before OnEnable, which uses the dispatcher and the callback set up here.
		if(EventDispatcher == EventDispatcherType.Object){
			mObjectEventDispatcher = agent.GetComponent<ObjectEventDispatcher>();
		}
		mEventCallback = new EventDispatcher<T>.EventCallback(OnEvent);
		return null;
	}

	protected override void OnEnable() {
		base.OnEnable();
		if(!mSubscribedToEvent){
			if(EventDispatcher == EventDispatcherType.Object){
				mObjectEventDispatcher.Subscribe<T>(mEventCallback);
			}else {
				// The global prefix reaches the dispatcher type, which the field of the same name
				// hides.
				global::EventDispatcher<T>.Subscribe(mEventCallback);
			}
			mSubscribedToEvent = true;
		}
	}

	protected override bool OnCheck(){
		return false;
	}

	protected virtual void OnEvent(T ev){
		YieldReturn(true);
	}

	protected override void OnDisable() {
		base.OnDisable();
		if (EventDispatcher == EventDispatcherType.Object){
			mObjectEventDispatcher.Unsubscribe<T>(mEventCallback);
		}
		else{
			global::EventDispatcher<T>.Unsubscribe(mEventCallback);
		}
		mSubscribedToEvent = false;
	}
}
