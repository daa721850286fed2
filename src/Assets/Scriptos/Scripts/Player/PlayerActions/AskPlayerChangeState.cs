/*
 * Player action that puts the player into its appropriate idle or fall state, chosen by the State
 * parameter, then ends.
 */
using ParadoxNotion.Design;

/// <summary>
/// Ask the player to change its state
/// </summary>
[Category("Scriptos/Player")]
[Name("Ask Player to Change State")]
public class AskPlayerChangeState : PlayerActionTask
{
	public enum States
	{
		Idle,
		Fall
	}

	public NodeCanvas.Framework.BBParameter<States> State;

	protected override string info
	{
		get { return "Ask Player to Change State to " + State.ToString(); }
	}

	protected override void OnExecute()
	{
		base.OnExecute();

		States state = State.value;

		switch (state)
		{
			case States.Fall:
				mPlayerLogic.MyPlayerAsk.SetAppropriateFallState();
				break;
			// Idle shares the default branch, so any value outside the enum, such as a cast
			// integer 5, falls back to idle.
			case States.Idle:
			default:
				mPlayerLogic.MyPlayerAsk.SetAppropriateIdleState();
				break;
		}

		EndAction();
	}
}
