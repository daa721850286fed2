public enum LevelEndSequenceStage
{
    QuillTotal,
    CoinDrop,
    RescueBee,
    Results
}
