/*
 * Ability built from a holder of Attack prefabs. Initialise copies every Attack found under
 * AttackHolder into the owner's DefaultAttackParent and registers each copy with the owner's
 * Attacker. Activate and Deactivate start and stop each copy by its attack type. OnDestroy
 * unregisters the copies and destroys them.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerAbilityAttack", menuName = "PlayerAbility/PlayerAbilityAttack")]
public class PlayerAbilityAttack : PlayerAbility
{
	[Header("Require Attack component on this object or its children")]
	public GameObject AttackHolder;

	private Attacker mOwnerAttacker;

	private List<Attack> mAttackList = new List<Attack>(4);

	public override void Initialise(PlayerAbilities owner)
	{
		base.Initialise(owner);

		mOwnerAttacker = owner.GetComponentWithAssert<Attacker>();

		// An Attack on AttackHolder itself is found and copied too, not just those on its
		// children.
		foreach (Attack attackPrefab in AttackHolder.GetComponentsInChildren<Attack>())
		{
			Attack attack = Instantiate(attackPrefab, owner.DefaultAttackParent);
			mAttackList.Add(attack);
			mOwnerAttacker.RegisterAttack(attack);
		}
	}

	protected override void OnDestroy()
	{
		for (int i = 0; i < mAttackList.Count; i++)
		{
			Attack attack = mAttackList[i];
			mOwnerAttacker.UnregisterAttack(attack);
			// Destroys the copy's whole GameObject, not only the Attack component.
			Destroy(attack.gameObject);
		}

		base.OnDestroy();
	}

	public override void Activate()
	{
		for (int i = 0; i < mAttackList.Count; i++)
		{
			Attack attack = mAttackList[i];
			mOwnerAttacker.StartAttack(attack.AttackType);
		}
	}

	public override void Deactivate()
	{
		for (int i = 0; i < mAttackList.Count; i++)
		{
			Attack attack = mAttackList[i];
			mOwnerAttacker.StopAttack(attack.AttackType);
		}
	}
}
