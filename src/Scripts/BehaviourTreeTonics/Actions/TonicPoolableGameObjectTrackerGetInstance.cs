/*
 * Takes an instance from its tracker agent through GetInstance(true) and stores it in the SaveAs
 * blackboard variable, ending immediately.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

	[Name("Tonic Poolable GameObject Tracker GetInstance")]
	[Category("Scriptos/Tonics")]
	public class TonicPoolableGameObjectTrackerGetInstance : ActionTask<TonicPoolableGameObjectTracker> 
	{		        
		[BlackboardOnly]
		public BBParameter<PoolableGameObject> SaveAs;

		protected override string info
		{
			get
			{
				return string.Format("Get instance from {0}", agent);
			}
		}

		protected override void OnExecute()
		{
			base.OnExecute();
			SaveAs.value = agent.GetInstance(true);
			EndAction();
		}
	}
