/*
 * Instantiates Prefab under the Parent transform and writes the new object into the SaveAs
 * blackboard variable. The action ends in the same call, so later nodes can read SaveAs at once.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

	[Name("Tonic GameObject Instantiate")]
	[Category("Scriptos/Tonics")]
	public class TonicGameObjectInstantiate : ActionTask 
	{		
		public BBParameter<GameObject> Prefab;
		
		[BlackboardOnly]
		public BBParameter<Transform> Parent;
		
		[BlackboardOnly]
		public BBParameter<GameObject> SaveAs;

		protected override string info
		{
			get
			{
				return string.Format("Instantiate {0} and attach to {1} - saveAs {2}", Prefab, Parent, SaveAs);
			}
		}

		protected override void OnExecute()
		{
			base.OnExecute();
			SaveAs.value = (GameObject)GameObject.Instantiate(Prefab.value, Parent.value);
			EndAction();
		}
	}
