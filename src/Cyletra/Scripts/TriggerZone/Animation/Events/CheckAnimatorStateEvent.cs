using NodeCanvas.Framework;

public abstract class CheckAnimatorStateEvent<T> : CheckEventDispatcherEvent<T> where T : AnimatorStateEvent, new()
{
	public BBParameter<string> StateName = new BBParameter<string>();

	protected override string info
	{
		get { return string.Format("{0} {1}", typeof(T).Name, StateName); }
	}

	protected override void OnEvent(T ev)
	{
		if (string.IsNullOrEmpty(StateName.value) || ev.StateInfo.IsName(StateName.value))
		{
			YieldReturn(true);
		}
	}
}
