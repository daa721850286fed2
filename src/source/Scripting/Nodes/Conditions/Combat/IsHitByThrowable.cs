/*
 * Condition on a collider that becomes true when a throwable hits it, filtered by tag, specific
 * pickup and throw state. The filters are copied into one shared HitParams at init. Collision and
 * trigger messages then set its collider, run CheckHitByThrowable and report a match through
 * YieldReturn.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions
{
    [Category("Combat")]
    [EventReceiver("OnCollisionEnter", "OnTriggerEnter")]
    public class IsHitByThrowable : ConditionTask<Collider>
    {
        public BBParameter<ThrowableType> FilterByTag;

        protected override string info
        {
            get
            {
                // None in the filter shows the generic word Throwable; any other value shows the
                // parameter.
                return $"Is Hit By {(FilterByTag.value == ThrowableType.None ? "Throwable" : FilterByTag.ToString())}";
            }
        }

        protected override string OnInit()
        {
				// The filters are copied only here, so blackboard changes made after init do not
				// reach the handlers.
				hitParams.HitWhenNotThrown = HitWhenNotThrown;
				hitParams.HitWhenPickedUp = HitWhenPickedUp;
				hitParams.HitWhenThrown = HitWhenThrown;
				hitParams.FilterByTag = FilterByTag.value;
				hitParams.SpecificThrowable = SpecificThrowable.value;
				return null;
        }

        protected override bool OnCheck()
        {
					// Polling always returns false here; a true result only comes from YieldReturn
					// in the two event handlers.
					return false;
        }

			public BBParameter<ThrowablePickup> SpecificThrowable;

			public BBParameter<ThrowablePickup> SaveThrowableAs;

			public bool HitWhenPickedUp;

			public bool HitWhenNotThrown;

			public bool HitWhenThrown = true;
			
			HitByThrowable.HitParams hitParams = new HitByThrowable.HitParams();

			public void OnCollisionEnter(Collision info)
			{
					hitParams.Collider = info.collider;
					// The same params object is reused for every hit, and ThrowableHit is read
					// from it right after a successful check.
					if (HitByThrowable.CheckHitByThrowable(hitParams))
					{
						// Skipped when the parameter is set to none, so the match is still
						// reported without storing the pickup.
						if (!SaveThrowableAs.isNone)
						{
							SaveThrowableAs.value = hitParams.ThrowableHit;
						}
	            YieldReturn(true);
					}
			}
			
			public void OnTriggerEnter(Collider collider)
			{
					// This follows the same path as the collision handler, but the collider comes
					// straight from the trigger message.
					hitParams.Collider = collider;
					if (HitByThrowable.CheckHitByThrowable(hitParams))
					{
						if (!SaveThrowableAs.isNone)
						{
							SaveThrowableAs.value = hitParams.ThrowableHit;
						}
						YieldReturn(true);
					}
			}
    }
}
