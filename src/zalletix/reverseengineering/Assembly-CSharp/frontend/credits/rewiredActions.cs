public static class rewiredActions
{
	public enum ui
	{
		menuConfirm = RewiredConsts.Action.MenuSubmit,
		menuCancel = RewiredConsts.Action.MenuCancel,
		pause = RewiredConsts.Action.CreditsPause,
		navigateLeft = RewiredConsts.Action.CreditsRewind,
		navigateRight = RewiredConsts.Action.CreditsFastforward
	}
}
