using UnityEngine;

public class WorldData : ScriptableObject
{
    /// <summary>
    /// LevelEntranceTracker finds the boss entrance by FinalBoss. WorldInfo ties tonic support to
    /// None and AllowLayleeRecollection to KillBaddies.
    /// </summary>
    public enum ChallengeType
    {
        None,
        FinalBoss,  // Requires to kill a final boss to complete the world
        KillBaddies,    // Requires to kill all enemies to finish level
        EscapePuzzle,   // Requires to beat a challenge to finish level
        Collection  // Requires to collect certain quillies to finish level
    }

    public TextData text;
    public int nameIndex;
    public int nameHash;
    public EScenes scene;
    public ERichPresence richPresence;
    public int progressionOrder;

    public int unlockCost = 0;

    public ChallengeType challengeType = ChallengeType.None;

    public TextData LoadingScreenLevelToolTips;

    /// <summary>
    /// A Textobject that holds text describing the goal that needs to be reached in a level.
    /// Needs to be assigned for each level manually through the Unity Editor.  
    /// </summary>
    public LocalisedTextObject ChallengeGoalText;

    /// <summary>
    /// Empty by default rather than null.
    /// </summary>
    public LevelData[] levels = new LevelData[] { };

    public EAchievements BeesRescuedAchievement;
}
