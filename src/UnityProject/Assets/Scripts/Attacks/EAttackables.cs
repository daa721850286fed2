public enum EAttackables
{
	Player,
	Enemy,
	Boss,
	BossOnlyHiveMind
}
