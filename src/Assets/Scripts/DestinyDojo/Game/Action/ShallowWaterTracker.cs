/*
 * Lists the ShallowWater volumes the tracker collider is inside, fed by trigger events forwarded
 * from ShallowWaterTrackerCollider; IsInShallowWater reports whether that list is non-empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShallowWaterTracker : MonoBehaviour, ITriggerEventReceiver<ShallowWaterTrackerCollider, ShallowWaterTracker>, IResettable
{
    private List<ShallowWater> mWaterList = new List<ShallowWater>();

    private void Awake()
    {
        this.enabled = false;
    }

    public void OnTriggerEnterEvent(Collider collider, ShallowWaterTrackerCollider sender)
    {
        ShallowWater water = collider.GetComponent<ShallowWater>();
        if(!water)
            return;

        // The component is enabled only while at least one volume is listed; an exit that empties
        // the list disables it again, and DoReset clears the list and disables it.
        mWaterList.Add(water);
        this.enabled = true;
    }

    public void OnTriggerExitEvent(Collider collider, ShallowWaterTrackerCollider sender)
    {
        ShallowWater water = collider.GetComponent<ShallowWater>();
        if(!water)
            return;

        mWaterList.Remove(water);

        if (mWaterList.Count == 0)
            this.enabled = false;
    }

    public void DoReset()
    {
        mWaterList.Clear();
        this.enabled = false;
    }

    public bool IsInShallowWater()
    {
        return mWaterList.Count > 0;
    }
}
