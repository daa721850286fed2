/*
 * Looks up a transform on the player's model by hook ID and writes it to a blackboard variable,
 * then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Get Player Model Transform")]
[Category ("Scriptos/Player")]
public class GetPlayerModelTransform : PlayerActionTask
{
	public BBParameter<ModelHookID> HookID;

	/// <summary>
	/// BlackboardOnly: the result must be linked to a blackboard variable.
	/// </summary>
	[BlackboardOnly]
	public BBParameter<Transform> SaveAsTransform;

	protected override string info
	{
		get { return string.Format("Get {0} - SaveAs {1}", HookID, SaveAsTransform); }
	}

	protected override void OnExecute()
	{
		base.OnExecute();

		SaveAsTransform.value = mPlayerLogic.MyModelHookLookup.GetModelTransform (HookID.value, true);

		EndAction();
	}
}
