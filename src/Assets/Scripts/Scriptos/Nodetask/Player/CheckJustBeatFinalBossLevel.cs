/*
 * Passes after finishing a final-boss challenge level, with a stricter first-attempt mode.
 */
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.Framework;

public class CheckJustBeatFinalBossLevel : ConditionTask
{
    public bool BeatOnFirstAttempt = false;

    protected override bool OnCheck()
    {
        var worldData = MonoBehaviourSingleton<SceneStartParameters>.instance.WorldData;
        var completedLevel = MonoBehaviourSingleton<LevelInstanceInfo>.instance.CompletedLevelState;

        // A null world, another challenge type or LevelState.None fails at once.
        if (worldData != null && worldData.challengeType == WorldData.ChallengeType.FinalBoss && completedLevel != LevelState.None)
        {
            if (BeatOnFirstAttempt)
            {
                // First-attempt mode also requires State1 and the save's all-bosses-first-attempt
                // check.
                return completedLevel == LevelState.State1 && MonoBehaviourSingleton<SavegameManager>.instance.DidCompleteAllBossLevelsOnFirstAttempt(completedLevel);
            }
            return true;
        }

        return false;
    }
}
