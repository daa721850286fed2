/*
 * Creates the record for a cache component by building a T and initialising it with this
 * GameObject.
 */
using UnityEngine;

[DisallowMultipleComponent]
public abstract class AdditionalStateCache<T> : AdditionalStateCache where T : ObjectDataCacheRecord, new()
{
    public override ObjectDataCacheRecord CreateRecord()
    {
        // The new() constraint allows a fresh record for each call.
        T record = new T();
        record.Init(gameObject);
        return record;
    }
}
