/*
 * Tells the player's Laylee handler whether Laylee is available, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Set Is Laylee Available")]
[Category ("Scriptos/Player")]
public class SetIsLayleeAvailable : PlayerActionTask
{
	public BBParameter<bool> IsAvailable;

	protected override string info
	{
		get { return string.Format("SetIsLayleeAvailable {0}", IsAvailable); }
	}

	protected override void OnExecute()
	{
		base.OnExecute();

		mPlayerLogic.MyPlayerLayleeHandler.SetIsLayleeAvailable(IsAvailable.value);

		EndAction();
	}
}
