/*
 * Compares the x, y or z of a blackboard Vector3 with a float, and gives differenceThreshold to
 * OperationTools.Compare as its tolerance.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Conditions{
	[Category("✫ Blackboard")]
    public class CheckVector3Element : ConditionTask
    {
        /// <summary>
        /// Selects the component that OnCheck reads.
        /// </summary>
        public enum Element
        {
            X,
            Y,
            Z
        }

        [BlackboardOnly]
        public BBParameter<Vector3> valueA;
		public Element element;
		public CompareMethod checkType;
		public BBParameter<float> valueB;
		/// <summary>
		/// The inspector limits the tolerance to the range 0 to 0.1.
		/// </summary>
		[SliderField(0, 0.1f)]
		public float differenceThreshold = 0.05f;
	

		protected override string info{
			get {return valueA + " " + element.ToString() + OperationTools.GetCompareString(checkType) + valueB;}
		}


		protected override bool OnCheck(){
			// For (1, 2, 8) with Z and LessThan 5, the check reads 8 and fails.
			switch (element){
				case Element.X:
					return OperationTools.Compare(valueA.value.x, valueB.value, checkType, differenceThreshold);
				case Element.Y:
					return OperationTools.Compare(valueA.value.y, valueB.value, checkType, differenceThreshold);
				case Element.Z:
					return OperationTools.Compare(valueA.value.z, valueB.value, checkType, differenceThreshold);
			}
			return true;
        }
	}
}
