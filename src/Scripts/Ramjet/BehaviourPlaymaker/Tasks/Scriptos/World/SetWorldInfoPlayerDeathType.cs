/*
 * Sets how the current world responds to player death by writing the blackboard value into
 * WorldInfo's OnPlayerDeath, where it stays until something writes it again.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

public class SetWorldInfoPlayerDeathType : ActionTask
{
    public BBParameter<WorldInfo.OnPlayerDeathType> OnPlayerDeath;

	protected override string info
	{
		get
		{
            return name + " " + OnPlayerDeath;
		}
	}

	protected override void OnExecute()
    {
        base.OnExecute();
        DestroyableMonoBehaviourSingleton<WorldInfo>.instance.OnPlayerDeath = OnPlayerDeath.value;
        EndAction();
    }
}
