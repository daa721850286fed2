/// <summary>
/// This task dispatches one event of class T to the subscribers of EventDispatcher<T>, then ends.
/// </summary>
public abstract class DispatchEvent<T> : NodeCanvas.Framework.ActionTask
    where T : global::EventParams, new()
{
    private readonly T mEventParams = new T();

    // The event object sent; derived tasks fill it in before calling base.OnExecute().
    protected T EventParams
    {
        get { return mEventParams; }
    }

    protected override void OnExecute()
    {
        global::EventDispatcher<T>.Dispatch(mEventParams);
        EndAction(true);
    }
}
