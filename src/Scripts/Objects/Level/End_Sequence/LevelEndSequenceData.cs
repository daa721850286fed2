/*
 * Serialised per-stage settings for the level end sequence: a title index and hash, a duration,
 * and splash and update audio IDs.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelEndSequenceStageData
{
    public int TitleIndex;
    public int TitleHash;

    public float Duration;
    
    public SerialisedWwiseID SplashAudioEvent;
    public SerialisedWwiseID UpdateAudioEvent;
}

public class LevelEndSequenceData : ScriptableObject
{
    public TextData text;
    /// <summary>
    /// Sized to the number of LevelEndSequenceStage values, one entry per stage.
    /// </summary>
    public LevelEndSequenceStageData[] stages = new LevelEndSequenceStageData[Enum.GetValues(typeof(LevelEndSequenceStage)).Length];
}
