/*
 * Removes a skin from the player's character skins and from the skins on the detached Laylee's
 * animator, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Remove Player Skin")]
[Category ("Scriptos/Player")]
public class RemovePlayerSkin : PlayerActionTask
{
	public BBParameter<CharacterSkinData> CharacterSkin;

	protected override string info
	{
		get { return string.Format("Remove skin {0}", CharacterSkin); }
	}

	protected override void OnExecute()
	{
		base.OnExecute();

		mPlayerLogic.MyCharacterSkins.RemoveSkin(CharacterSkin.value);

		Animator layleeAnimator = mPlayerLogic.MyPlayerLayleeHandler.DetachedLaylee.Animator;

		// The detached Laylee keeps a separate CharacterSkins component, so the skin must be
		// removed there too.
		CharacterSkins layleeCharacterSkins = layleeAnimator.GetComponentWithAssert<CharacterSkins>();
		layleeCharacterSkins.RemoveSkin(CharacterSkin.value);

		EndAction();
	}
}
