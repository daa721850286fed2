/*
 * Contract for one saved piece of state: Init links it to a GameObject once, Update takes a
 * snapshot, and Apply writes the snapshot back.
 */
using UnityEngine;

public abstract class ObjectDataCacheRecord
{
    public abstract void Init(GameObject gameObject);
    public abstract void Apply();
    public abstract void Update();
}
