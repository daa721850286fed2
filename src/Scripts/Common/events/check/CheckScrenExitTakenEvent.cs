/*
 * Node condition that checks whether a SecretExitTakenEvent was dispatched.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Check Secret Exit Taken Event")]
[Category("Scriptos/Events/Check")]
public class CheckScrenExitTakenEvent : CheckEventDispatcherEvent<SecretExitTakenEvent>
{
}
