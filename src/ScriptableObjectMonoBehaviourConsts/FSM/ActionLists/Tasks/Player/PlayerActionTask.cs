/*
 * Shared base for player tasks: at init it fetches the player at PlayerIndex from PlayerManager
 * into mPlayerLogic, which the subclasses then use.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

//Base class for action tasks on the player. 
[System.ComponentModel.Category ("Scriptos/Player")]
public abstract class PlayerActionTask : ActionTask
{
	protected PlayerLogic mPlayerLogic;
	
	public BBParameter<int> PlayerIndex = 0;
	
	protected override string OnInit ()
	{
		base.OnInit ();
		mPlayerLogic = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(PlayerIndex.value);
		// In NodeCanvas, returning null from OnInit means init succeeded; subclasses forward this
		// value.
		return null;
	}
}
