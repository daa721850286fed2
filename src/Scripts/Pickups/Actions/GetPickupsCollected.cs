/*
 * Reads how many pickups of the chosen type PickupManager reports as collected and writes that
 * count into the SaveAs blackboard variable.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

	public class GetPickupsCollected : ActionTask 
	{
        public BBParameter<PickupType> PickupType;

        [BlackboardOnly]
        public BBParameter<int> SaveAs;

		protected override string info
		{
			get{ return "Get "+this.PickupType+" Pickups"; }
		}

		protected override void OnExecute()
		{
			base.OnExecute();
            SaveAs.value = PickupManager.instance.GetAmountCollected(this.PickupType.value);
			EndAction();
		}
	}
