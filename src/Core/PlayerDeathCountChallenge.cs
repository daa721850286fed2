/*
 * Defines the death fade-out event and a condition under the Event Dispatcher category that checks
 * for it.
 */
using ParadoxNotion.Design;
using UnityEngine;

public class ChallengeDeathFadeOutEvent : EventParams{}
    
[Name("Player Death Fade Out Finished Event")]
[Category("Scriptos/Event Dispatcher")]
public class CheckPlayerDeathFadeOutFinishedEvent : CheckEventDispatcherEvent<ChallengeDeathFadeOutEvent>
{

}
