/*
 * When a breakable object releases it, activates its own game object and dispatches
 * SpawnFromBreakableObjectEvent; enable and disable notices from the breakable are ignored.
 */
using UnityEngine;

[RequireComponent(typeof(ObjectEventDispatcher))]
public class SpawnFromBreakableObjectListener : MonoBehaviour, ISpawnableFromBreakableObject
{
    private ObjectEventDispatcher mObjectEventDispatcher;

    public void InitSpawnable()
    {
        mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
    }

    public void OnBreakableEnable()
    {
    }

    public void OnBreakableDisable(bool isBroken)
    {
    }

    public void SpawnFromBreakableObject(Vector3 hitPoint)
    {
        this.gameObject.SetActive(true);
        // InitSpawnable must have run first, because it fetches the dispatcher used here.
        mObjectEventDispatcher.Dispatch<SpawnFromBreakableObjectEvent>();
    }
}
