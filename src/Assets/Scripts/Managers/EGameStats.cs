public enum EGameStats
{
	NONE,
	MetVendi,
	FoundMapClue,
	UnlockedFourthSlot,
	UnlockedPermanentFourthSlot,
	TonicFirstUse,
	PlayTimeSecondsLastSave,
	DebugUnlockFullMenu
}
