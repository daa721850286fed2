/*
 * Keeps the list of force volumes this object is inside, fed by enter and exit events on its
 * ObjectEventDispatcher, and re-announces each change as tracker events on the same dispatcher.
 * Callers can sum the forces of every tracked volume against this object's RigidbodyMover, or take
 * the first volume's behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

public class ForceVolumeTracker : MonoBehaviour
{
    private ObjectEventDispatcher mObjectEventDispatcher;

    private List<AddForceVolume> mForceVolumes = new List<AddForceVolume>(4);
    private RigidbodyMover mRigidbodyMover;

    private void Awake()
    {
        mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();

        mObjectEventDispatcher.Subscribe<EnterForceVolumeEvent>(OnEnterForceVolumeEvent);
        mObjectEventDispatcher.Subscribe<ExitForceVolumeEvent>(OnExitForceVolumeEvent);
    }

    private void OnDestroy()
    {
        mObjectEventDispatcher.Unsubscribe<EnterForceVolumeEvent>(OnEnterForceVolumeEvent);
        mObjectEventDispatcher.Unsubscribe<ExitForceVolumeEvent>(OnExitForceVolumeEvent);
    }

    private void OnEnterForceVolumeEvent(EnterForceVolumeEvent eventParams)
    {
        // Add does not check for duplicates, so two enter events for one volume add it twice and
        // its force counts twice until both exits.
        mForceVolumes.Add(eventParams.AddForceVolume);
        mObjectEventDispatcher.Dispatch<ForceVolumeAddedToTracker>();
    }

    private void OnExitForceVolumeEvent(ExitForceVolumeEvent eventParams)
    {
        // List.Remove drops only the first match and does nothing for a volume never added; the
        // removed event is dispatched either way.
        mForceVolumes.Remove(eventParams.AddForceVolume);
        mObjectEventDispatcher.Dispatch<ForceVolumeRemovedFromTracker>();
    }

    public bool HasForceVolume()
    {
        return (mForceVolumes.Count > 0);
    }

    public Vector3 GetTotalForce()
    {
        Vector3 TotalForce = Vector3.zero;
        for(int Index = 0; Index < mForceVolumes.Count; Index++)
        {
            AddForceVolume ForceVolume = mForceVolumes[Index];
            TotalForce += ForceVolume.GetForce(mRigidbodyMover);
        }
        return TotalForce;
    }

    public AddForceBehaviour GetForceBehaviour()
    {
        // The earliest-entered volume still tracked decides the behaviour; null when the list is
        // empty.
        return (mForceVolumes.Count > 0) ? mForceVolumes[0].ForceBehaviour : null;
    }
}

public class ForceVolumeAddedToTracker : EventParams { }
public class ForceVolumeRemovedFromTracker : EventParams { }
