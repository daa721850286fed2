/*
 * Trigger sender that forwards its trigger events to a NettingTracker.
 */
using UnityEngine;
using Rewired;

public class NettingTrackerCollider : TriggerEventSender<NettingTrackerCollider, NettingTracker>
{

}
