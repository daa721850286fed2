/*
 * Asks the player's throw component to consume the carried throwable, passing FilterThrowable,
 * then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Consume Carried Throwable")]
[Category ("Scriptos/Player")]
public class ConsumeCarriedThrowable : PlayerActionTask
{
	public BBParameter<ThrowablePickup> FilterThrowable;

	protected override string info
	{
		get {
			// When the filter is unset, the label reads only "Consume Throwable ".
			return "Consume Throwable " + (FilterThrowable.isNone ? string.Empty : FilterThrowable.ToString ());
		}
	}

	protected override void OnExecute()
	{
		base.OnExecute ();

		mPlayerLogic.MyPlayerThrow.Consume(FilterThrowable.value);

		EndAction();
	}
}
