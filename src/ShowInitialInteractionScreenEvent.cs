/*
 * Event with no data that asks front-end controllers to show the first screen, plus a NodeCanvas
 * action that dispatches it.
 */
using ParadoxNotion.Design;

public class ShowInitialInteractionScreenEvent : EventParams
{
	public ShowInitialInteractionScreenEvent() {}
}

[Name("Dispatch Show Initial Interaction Screen Event")]
[Category("Scriptos/Events/UI")]
public class DispatchShowInitialInteractionScreenEvent : DispatchEvent<ShowInitialInteractionScreenEvent>
{
	public DispatchShowInitialInteractionScreenEvent() {}
}
