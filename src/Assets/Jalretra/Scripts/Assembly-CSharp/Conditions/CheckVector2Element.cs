/*
 * Compares either the x or the y of a blackboard Vector2 with a float, and passes
 * differenceThreshold to OperationTools.Compare as its tolerance.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions{
        [Category("✫ Blackboard")]
    public class CheckVector2Element : ConditionTask
    {
        /// <summary>
        /// Picks which component OnCheck reads.
        /// </summary>
        public enum Element
        {
            X,
            Y
        }

        [BlackboardOnly]
        public BBParameter<Vector2> valueA;
		public Element element;
		public CompareMethod checkType;
		public BBParameter<float> valueB;
		[SliderField(0, 0.1f)]
		public float differenceThreshold = 0.05f;
	

		protected override string info{
			get {return valueA + " " + element.ToString() + OperationTools.GetCompareString(checkType) + valueB;}
		}


		protected override bool OnCheck(){
			// For (3, 7) with Y and GreaterThan 5, the check reads 7 and passes.
			switch (element){
				case Element.X:
					return OperationTools.Compare(valueA.value.x, valueB.value, checkType, differenceThreshold);
				case Element.Y:
					return OperationTools.Compare(valueA.value.y, valueB.value, checkType, differenceThreshold);
			}
			return true;
        }
	}
}
