/*
 * Maps Value to its position within RangeMin to RangeMax as a fraction from 0 to 1 and saves it;
 * 15 in 10..20 gives 0.5, and values outside the range are clamped.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("✫ Blackboard")]
public class NormaliseFloat : ActionTask {

	protected override string info {
		get {return "Normalise "+Value+" "+RangeMin+" "+RangeMax; }}

	[RequiredField]
	public BBParameter<float> Value;
	[RequiredField]
	public BBParameter<float> RangeMin;
	[RequiredField]
	public BBParameter<float> RangeMax;

	[BlackboardOnly]
	public BBParameter<float> SaveAs;

    protected override void OnExecute()
    {
        // Equal bounds leave no range to divide by, so they save 0 instead.
        if(RangeMin.value != RangeMax.value)
        {
			SaveAs.value = Mathf.InverseLerp(RangeMin.value, RangeMax.value, Value.value);
		}
        else
        {
			SaveAs.value = 0.0f;
        }

		EndAction();
	}
}
