/// <summary>
/// Fills the end-of-game stats panel, which is shown and hidden through dispatched events that are
/// subscribed in Awake and released in OnDestroy. Show first reveals the player info panel. It then
/// writes the saved overworld quill total. Last, it writes the successful attempts on the final
/// boss level over the total boss level attempts, both for LevelState.State1.
/// </summary>
public class UIGameEndingStatsViewController : UIViewController
{
	public WorldSetup WorldSetupFinalBoss;

	public PlayerInfoController PlayerInfoController;

	public UITextController QuillCountText;

	public UITextController BossLevelAttemptsText;

	protected override void Awake()
	{
		base.Awake();
		EventDispatcher<GameEndingStatsShowEvent>.Subscribe(OnGameEndingStatsShowEvent);
		EventDispatcher<GameEndingStatsHideEvent>.Subscribe(OnGameEndingStatsHideEvent);
	}

	private void OnDestroy()
	{
		// Matches the two subscriptions made in Awake, so the handlers are released along with the
		// object.
		EventDispatcher<GameEndingStatsShowEvent>.Unsubscribe(OnGameEndingStatsShowEvent);
		EventDispatcher<GameEndingStatsHideEvent>.Unsubscribe(OnGameEndingStatsHideEvent);
	}

	public override void Show(bool immediate = false)
	{
		base.Show(immediate);
		PlayerInfoController.Show(true);
		PlayerInfoController.SetPlayerInfo();
		SavegameManager instance = MonoBehaviourSingleton<SavegameManager>.instance;
		int totalQuills = instance.savegame.OverWorldData.TotalQuills;
		QuillCountText.Text = totalQuills.ToString();
		LevelState state = LevelState.State1;
		int totalBossLevelAttempts = instance.GetTotalBossLevelAttempts(state);
		// The final boss is taken from the last world in WorldSetupFinalBoss, so worlds must hold
		// at least one entry.
		int finalWorldIndex = WorldSetupFinalBoss.worlds.Length - 1;
		WorldData worldData = WorldSetupFinalBoss.worlds[finalWorldIndex];
		int index = state.FirstValidStateIndex();
		int levelSuccessfulAttempts = instance.GetLevelSuccessfulAttempts(worldData.challengeType, finalWorldIndex, index);
		// For example, 3 successes out of 7 boss attempts displays "3/7".
		BossLevelAttemptsText.Text = $"{levelSuccessfulAttempts}/{totalBossLevelAttempts}";
	}

	private void OnGameEndingStatsShowEvent(GameEndingStatsShowEvent ev)
	{
		Show();
	}

	private void OnGameEndingStatsHideEvent(GameEndingStatsHideEvent ev)
	{
		Hide(false);
	}
}
