/*
 * Calls DoFixedUpdate on every registered RigidbodyMover once per physics step. A mover can
 * unregister itself from inside that call, so removals made during the loop are queued and applied
 * only after iteration ends. The HashSet makes repeated registration harmless.
 */
using System.Collections.Generic;
using UnityEngine;

public class RigidbodyMoverManager : MonoBehaviourSingleton<RigidbodyMoverManager>
{
  private bool mUpdateInProgress;
  private HashSet<RigidbodyMover> mUpdateList = new HashSet<RigidbodyMover>();

  //This is in place to guard against modifying the original collection while it is being iterated
  private HashSet<RigidbodyMover> mUpdatesToRemove = new HashSet<RigidbodyMover>();

  private void FixedUpdate()
  {
    mUpdateInProgress = true;
    foreach (RigidbodyMover rigidbodyMover in mUpdateList)
    {
      rigidbodyMover.DoFixedUpdate();
    }
    // Removals are applied here, after the update loop, so that the set being iterated is never
    // changed.
    foreach (RigidbodyMover rigidbodyMover in mUpdatesToRemove)
    {
      mUpdateList.Remove(rigidbodyMover);
    }
    mUpdatesToRemove.Clear();
    mUpdateInProgress = false;
  }

  public void RegisterFixedUpdate(RigidbodyMover rigidbodyMover)
  {
    mUpdateList.Add(rigidbodyMover);
  }

  public void UnregisterFixedUpdate(RigidbodyMover rigidbodyMover)
  {
    // While the loop is running, the removal is only queued; removing directly would break the
    // foreach.
    if (mUpdateInProgress)
    {
      mUpdatesToRemove.Add(rigidbodyMover);
    }
    else
    {
      mUpdateList.Remove(rigidbodyMover);
    }
  }
}
