using ParadoxNotion.Design;

/// <summary>
/// Apply the skin to the Player controller and the Player detached model skin.
/// </summary>
[Category("Scriptos/Player")]
[Name("Apply Player Skin")]
public class ApplyPlayerSkin : PlayerActionTask
{
	public NodeCanvas.Framework.BBParameter<CharacterSkinData> CharacterSkin;

	protected override string info
	{
		get
		{
			return string.Format("Apply skin {0}", CharacterSkin);
		}
	}

	protected override void OnExecute()
	{
		base.OnExecute();

		mPlayerLogic.MyCharacterSkins.ApplySkin(CharacterSkin.value);

		// The detached Laylee model carries its own CharacterSkins, so the skin is applied there
		// as well or the two models would differ.
		UnityEngine.Animator laylAnimator = mPlayerLogic.MyPlayerLayleeHandler.DetachedLaylee.Animator;
		var laylCharacterSkins = laylAnimator.GetComponentWithAssert<CharacterSkins>();
		laylCharacterSkins.ApplySkin(CharacterSkin.value);

		EndAction();
	}
}
