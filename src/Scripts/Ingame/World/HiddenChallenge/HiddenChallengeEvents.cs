/*
 * Declares the hidden challenge reveal event and a graph node that checks whether it was
 * dispatched.
 */
using ParadoxNotion.Design;
using UnityEngine;

public class HiddenChallengeRevealEvent : EventParams
{
}

[Category("Scriptos/Hidden Challenge")]
[Name("Check Hidden Challenge Revealed")]
public class CheckHiddenChallengeRevealEvent : CheckEventDispatcherEvent<HiddenChallengeRevealEvent>
{
}
