// Events specifically for use with the TimerController Timer


using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

/// <summary>
/// Empty payload sent by TimerController when its timer expires.
/// </summary>
public class TimerControllerTimerExpiredEvent : EventParams
{
}

/// <summary>
/// NodeCanvas condition node bound to the expired event type; its checking logic comes from the
/// generic base class.
/// </summary>
[Name("Check Timer Controller Expired Event")]
[Category("Scriptos/Timer")]
public class CheckTimerControllerTimerExpiredEvent : CheckEventDispatcherEvent<TimerControllerTimerExpiredEvent>
{
}

/// <summary>
/// NodeCanvas action node that waits for the expired event, using the generic base class.
/// </summary>
[Name("Wait For Timer Controller Expired Event")]
[Category("Scriptos/Timer")]
public class WaitForTimerControllerTimerExpiredEvent : WaitForEventDispatcherEvent<TimerControllerTimerExpiredEvent>
{
}
