/*
 * Sets through the PickupManager singleton whether the pickup group of the given type saves
 * immediately. Both parameters are required in the editor.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

	[Name("SetSaveImmediatelyForPickupGroup")]
	[Category("Game/Pickups")]
	public class SetSaveImmediatelyForPickupGroup : ActionTask 
	{
		[RequiredField]
		public BBParameter<PickupType> PickupType;

		[RequiredField]
		public BBParameter<bool> SaveImmediately;
		
		protected override string info
		{
			get{ return string.Format("Set {0} save immediately to {1}", this.PickupType, SaveImmediately); }
		}

		protected override void OnExecute()
		{
			base.OnExecute();
			PickupManager.instance.SetSaveImmediatelyForPickupGroup(this.PickupType.value, SaveImmediately.value);
			EndAction();
		}
	}
