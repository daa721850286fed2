/*
 * Ability that creates a sonar copy on Initialise, forwards Activate and Deactivate to it, and
 * destroys its GameObject when the ability is destroyed.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerAbilitySuperSonar", menuName = "PlayerAbility/PlayerAbilitySuperSonar")]
public class PlayerAbilitySuperSonar : PlayerAbility
{
	public PlayerSuperSonar SuperSonarPrefab;

	private PlayerSuperSonar mSuperSonar;

	public override void Initialise(PlayerAbilities owner)
	{
		base.Initialise(owner);

		// Created with no parent, so the sonar sits at the scene root rather than under the
		// player.
		mSuperSonar = Instantiate(SuperSonarPrefab);
	}

	protected override void OnDestroy()
	{
		Destroy(mSuperSonar.gameObject);
		base.OnDestroy();
	}

	public override void Activate()
	{
		base.Activate();
		mSuperSonar.Activate();
	}

	public override void Deactivate()
	{
		mSuperSonar.Deactivate();
		base.Deactivate();
	}
}
