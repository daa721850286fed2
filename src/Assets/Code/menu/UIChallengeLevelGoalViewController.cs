/// <summary>
/// This class is responsible for showing the description, and if the level is timed, for the level
/// a player is currently in (that's a challenge or boss).
/// </summary>

public class UIChallengeLevelGoalViewController : UIViewController
{
    public UITextController ChallengeGoalText;
    public UIImageController ChallengeGoalTimerIcon;

    /// <summary>
    /// Show the level goal infomation.
    /// </summary>
    /// <param name="worldData">World data to show the goal for.</param>
    /// <param name="levelState">The level state.</param>
    public void ShowChallengeGoalInfo(WorldData worldData, LevelState levelState)
    {
        LocalisedTextObject challengeGoalText = worldData.ChallengeGoalText;
        // TextData is checked with Unity's null test. Without it the whole goal view is hidden.
        if (challengeGoalText.TextData)
        {
            Show(true);

            LocalisationGameUtility localisationGameUtility = new LocalisationGameUtility(challengeGoalText.TextData, false);
            ChallengeGoalText.Text = localisationGameUtility.GetText(challengeGoalText.LocalisedTextIndex, PlayerType.MainPlayer);

            // The timer icon is optional.
            if (ChallengeGoalTimerIcon)
            {
                // The level is picked with the first valid index of levelState, so
                // worldData.levels must cover that index.
                LevelData levelData = worldData.levels[LevelStateExtensions.FirstValidStateIndex(levelState)];
                ChallengeGoalTimerIcon.Visible = levelData.isTimed;
            }
        }
        else
        {
            Hide(true);
        }
    }
}
