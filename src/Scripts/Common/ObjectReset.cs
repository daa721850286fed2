using UnityEngine;

[DisallowMultipleComponent]
public class ObjectReset : MonoBehaviour
{
    private PostObjectResetEvent mPostObjectResetEvent = new PostObjectResetEvent();

    public bool IsPerformingReset { get; private set; }

    public void ResetGameObject()
    {
        DoResetOnResettableComponents();

        ObjectEventDispatcher objectEventDispatcher = GetComponent<ObjectEventDispatcher>();
        if (objectEventDispatcher)
        {
            objectEventDispatcher.Dispatch(mPostObjectResetEvent);
        }
    }

    public void DoResetOnResettableComponents()
    {
        IsPerformingReset = true;

        IResettable[] resettables = GetComponentsInChildren<IResettable>(true);
        for (int i = 0; i < resettables.Length; ++i)
        {
            resettables[i].DoReset();
        }

        IsPerformingReset = false;
    }
}
