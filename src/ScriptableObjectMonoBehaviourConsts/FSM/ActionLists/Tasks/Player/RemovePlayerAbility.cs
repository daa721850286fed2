/*
 * Removes the ability with the given ID from the player's abilities, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Remove Player Ability")]
[Category ("Scriptos/Player")]
public class RemovePlayerAbility : PlayerActionTask
{
	public BBParameter<PlayerAbilityID> PlayerAbilityID;
	
	protected override string info
	{
		get { return string.Format("Remove Ability for ID {0}", PlayerAbilityID); }
	}

	protected override void OnExecute()
	{
		base.OnExecute();

		mPlayerLogic.MyPlayerAbilities.RemoveAbility(PlayerAbilityID.value);

		EndAction();
	}
}
