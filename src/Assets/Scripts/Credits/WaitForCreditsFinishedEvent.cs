/*
 * Graph task type, listed as Wait For Credits Finished, built on the event-wait base for
 * CreditsFinishedEvent.
 */
using ParadoxNotion.Design;

[Name("Wait For Credits Finished")]
[Category("Scriptos/UI")]
public class WaitForCreditsFinishedEvent : WaitForEventDispatcherEvent<CreditsFinishedEvent>
{
}
