/*
 * Player action that registers PlayerAbility under PlayerAbilityID in the player's ability
 * collection, then ends. mPlayerLogic is inherited from PlayerActionTask.
 */
using ParadoxNotion.Design;

/// <summary>
/// Adds an ability to the Player from its global index.
/// </summary>
[Category("Scriptos/Player")]
[Name("Add Player Ability")]
public class AddPlayerAbility : PlayerActionTask
{
	public NodeCanvas.Framework.BBParameter<PlayerAbilityID> PlayerAbilityID;
	public NodeCanvas.Framework.BBParameter<PlayerAbility> PlayerAbility;

	protected override string info
	{
		get
		{
			return string.Format("Add Ability {0} as ID {1}", PlayerAbility, PlayerAbilityID);
		}
	}

	protected override void OnExecute()
	{
		base.OnExecute();

		mPlayerLogic.MyPlayerAbilities.AddAbility(PlayerAbilityID.value, PlayerAbility.value);

		EndAction();
	}
}
