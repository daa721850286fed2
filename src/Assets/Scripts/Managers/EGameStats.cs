public enum EGameStats
{
	MetVendi,
	FoundMapClue,
	UnlockedFourthSlot,
	UnlockedPermanentFourthSlot,
	TonicFirstUse,
	PlayTimeSecondsLastSave,
	DebugUnlockFullMenu
}
