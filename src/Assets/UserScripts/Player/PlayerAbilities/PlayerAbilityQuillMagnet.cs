/*
 * On Initialise, creates the magnet prefab as a child of the owner's transform, so it moves with
 * the player. It destroys that object when the ability is destroyed. Activate and Deactivate keep
 * the base no-ops.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName = "PlayerAbilityQuillMagnet", menuName = "PlayerAbility/PlayerAbilityQuillMagnet")]
public class PlayerAbilityQuillMagnet : PlayerAbility
{
	public PlayerQuillMagnet QuillMagnetPrefab;

	private PlayerQuillMagnet mQuillMagnet;

	public override void Initialise(PlayerAbilities owner)
	{
		base.Initialise(owner);

		mQuillMagnet = Instantiate(QuillMagnetPrefab, owner.transform);
	}

	protected override void OnDestroy()
	{
		Destroy(mQuillMagnet.gameObject);
		base.OnDestroy();
	}
}
