/// <summary>
/// The kinds of pickup the PickupManager counts.
/// </summary>
public enum PickupType
{
	Quill,
	TrowzaCoin,
	Gem
}
