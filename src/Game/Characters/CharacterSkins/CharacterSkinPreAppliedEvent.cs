/// <summary>
/// Event payload sent before a skin is applied, naming the component and skin.
/// </summary>
public class CharacterSkinPreAppliedEvent : EventParams
{
	public CharacterSkins CharacterSkins;
	public CharacterSkinData Skin;
}
