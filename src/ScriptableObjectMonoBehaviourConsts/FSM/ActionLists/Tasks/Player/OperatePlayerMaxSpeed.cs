/*
 * Raises or lowers a SpeedSet's max-speed modifier by a fixed amount, then ends. It works on the
 * SpeedSet directly, not on a player.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Operate Player Max Speed")]
[Category ("Scriptos/Player")]
public class OperatePlayerMaxSpeed : ActionTask 
{
	public BBParameter<SpeedSet> SpeedSet;
	public OperateTypeEnum OperateType;
	public BBParameter<float> SpeedModifier;

	public enum OperateTypeEnum
	{
		Add,
		Subtract,
	}

	protected override string info
	{
		get { return string.Format("{0} {1} to SpeedSet {2}", OperateType, SpeedModifier, SpeedSet); }
	}

	protected override void OnExecute()
	{
		base.OnExecute ();

		switch(OperateType)
		{
		case OperateTypeEnum.Add:
			SpeedSet.value.AddMaxSpeedModifier (SpeedModifier.value);
			break;
		case OperateTypeEnum.Subtract:
			// Subtract reuses the add call with a negated value, so a SpeedModifier of 2 adds -2.
			SpeedSet.value.AddMaxSpeedModifier (-SpeedModifier.value);
			break;
		}

		EndAction ();
	}
}
