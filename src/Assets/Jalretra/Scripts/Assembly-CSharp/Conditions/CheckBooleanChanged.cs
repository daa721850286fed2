/*
 * Passes on the first check after a blackboard bool differs from the value seen at the previous
 * check. The first comparison is made against DefaultToCheckAgainst, read at init.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Conditions{

	[Category("✫ Blackboard")]
    public class CheckBooleanChanged : ConditionTask
    {
        [BlackboardOnly]
        public BBParameter<bool> TargetBool;
        public BBParameter<bool> DefaultToCheckAgainst = false;

        private bool mPreviousValue;

		protected override string info{
			get {return string.Format("Has {0} Changed?", TargetBool);}
		}


		protected override string OnInit() {
            mPreviousValue = DefaultToCheckAgainst.value;
            return null;
        }

		protected override bool OnCheck(){
            // With the default false, a TargetBool of true gives true on the next check, then
            // false on later checks until it flips back.
            if (mPreviousValue != TargetBool.value)
            {
                mPreviousValue = TargetBool.value;
                return true; // Changed
            }
            mPreviousValue = TargetBool.value;
            return false; // Same as before
        }
	}
}
