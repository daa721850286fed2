/*
 * Sets horizontal and/or vertical inversion on the player's move stick, then ends. Each axis
 * changes only if its Set flag is true; otherwise its current inversion is left as it is.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Set Invert Player XZStick")]
[Category ("Scriptos/Player")]
public class SetInvertPlayerXZStick : PlayerActionTask
{
	public BBParameter<bool> SetHorizontal;
	public BBParameter<bool> InvertHorizontal;

	public BBParameter<bool> SetVertical;
	public BBParameter<bool> InvertVertical;

	protected override string info
	{
		get
		{
			// The label is built from the axes that are set; with both set it holds both phrases,
			// and with neither it becomes "Invert None".
			string info = string.Empty;

			if (SetHorizontal.value)
			{
				info += string.Format("Invert horizontal {0} ", InvertHorizontal);
			}

			if (SetVertical.value)
			{
				info += string.Format("Invert vertical {0}", InvertVertical);
			}

			if (string.IsNullOrEmpty(info))
			{
				info = "Invert None";
			}

			return info;
		}
	}

	protected override void OnExecute()
	{
		base.OnExecute();

		if (SetHorizontal.value)
		{
			mPlayerLogic.InputStore.MoveStick.InvertHorizontal = InvertHorizontal.value;
		}

		if (SetVertical.value)
		{
			mPlayerLogic.InputStore.MoveStick.InvertVertical = InvertVertical.value;
		}

		EndAction();
	}
}
