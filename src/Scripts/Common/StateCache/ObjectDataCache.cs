/*
 * Keeps a list of records from cache components and saves or restores them as a group. Init builds
 * one record per component. Update and Apply run over all records in list order, and
 * UpdateForComponent refreshes only the records of one component.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectDataCache
{
    private class CacheRecord
    {
        public AdditionalStateCache Component;
        public ObjectDataCacheRecord Record;
    }

    private List<CacheRecord> mCacheRecords = new List<CacheRecord>();

    /// <summary>
    /// Appends to the list without clearing it, so calling it twice gives duplicate records.
    /// </summary>
    public void Init(AdditionalStateCache[] additionalData)
    {
        for (int index = 0; index < additionalData.Length; ++index)
        {
            AdditionalStateCache additionalStateCache = additionalData[index];
            mCacheRecords.Add(new CacheRecord
                {   Component = additionalStateCache,
                    Record = additionalData[index].CreateRecord()
                });
        }
    }

    public void Apply()
    {
        for (int index = 0; index < mCacheRecords.Count; ++index)
        {
            mCacheRecords[index].Record.Apply();
        }
    }

    public void Update()
    {
        for (int index = 0; index < mCacheRecords.Count; ++index)
        {
            mCacheRecords[index].Record.Update();
        }
    }

    public void UpdateForComponent(AdditionalStateCache component)
    {
        for (int index = 0; index < mCacheRecords.Count; ++index)
        {
            CacheRecord cacheRecord = mCacheRecords[index];
            // Matches by reference, so only records created from this component instance are
            // refreshed.
            if (cacheRecord.Component != component)
            {
                continue;
            }
            mCacheRecords[index].Record.Update();
        }
    }
}
