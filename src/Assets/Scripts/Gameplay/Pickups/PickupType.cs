// The kinds of pickup the PickupManager counts.
public enum PickupType
{
	Quill,
	TrowzaCoin,
	Gem
}
