/// <summary>
/// Event payload sent after a skin is removed, naming the component and skin.
/// </summary>
public class CharacterSkinPostRemovedEvent : EventParams
{
	public CharacterSkins CharacterSkins;
	public CharacterSkinData Skin;
}
