/*
 * When OnCoinDropFinished is called, plays the ResultsCoinIncrement one-shot effect and dispatches
 * LevelEndSequenceCoinDropFinishedEvent; the VisualEffects component is looked up once in Awake.
 */
using UnityEngine;

public class LevelEndSequenceCoinDropController : MonoBehaviour
{
    private static readonly string mEffectIdentifier = "ResultsCoinIncrement";

    private VisualEffects mVisualEffects;

    #region Unity Methods
    void Awake()
    {
        mVisualEffects = this.GetComponentWithAssert<VisualEffects>();
    }
    #endregion

    #region Public Methods
    public void OnCoinDropFinished() 
    {
        mVisualEffects.PlayOneShotEffect(mEffectIdentifier);
        EventDispatcher<LevelEndSequenceCoinDropFinishedEvent>.Dispatch();
    }
    #endregion
}
