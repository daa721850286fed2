/*
 * Collects every T component on the agent transform and its descendants into a blackboard list,
 * optionally including inactive ones.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;

[Category("Scriptos/GameObject")]
public class GetComponentsInChildren<T> : ActionTask<UnityEngine.Transform> where T : UnityEngine.Component
{
	[BlackboardOnly]
	public BBParameter<System.Collections.Generic.List<T>> SaveAs;
	public BBParameter<bool> IncludeInactive;

	protected override string info
	{
		get { return string.Format("Get {0} as {1}", typeof(T).Name, SaveAs); }
	}

	protected override void OnExecute()
	{
		// SaveAs must already hold a list instance, which is emptied and filled in place rather
		// than replaced.
		SaveAs.value.Clear();
		agent.GetComponentsInChildren<T>(IncludeInactive.value, SaveAs.value);

		EndAction();
	}
}
