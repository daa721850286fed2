using ParadoxNotion.Design;

/// <summary>
/// Ask the Player to do an interaction.
/// </summary>
[Category("Scriptos/Player")]
[Name("Ask Player to Interact")]
public class AskPlayerInteract : PlayerActionTask
{
	public NodeCanvas.Framework.BBParameter<InteractionController> Interaction;
	protected override string info { get { return base.info + " : " + Interaction; } }

	protected override void OnExecute()
	{
		base.OnExecute();

		if (mPlayerLogic.MyPlayerAsk.CanInteract())
		{
			Interaction.value.StartInteraction(mPlayerLogic);
		}

		EndAction();
	}
}
