/*
 * Plays one-shot visual effects for the quill total steps of the level end results and dispatches
 * a matching event for each. The plain total sends LevelEndSequenceShowQuillTotalEvent. Both the
 * increased and decreased variants send LevelEndSequenceShowQuillTotalMultipliedEvent, which
 * LevelEndSequenceResultsController answers by showing the multiplied count.
 */
using UnityEngine;

public class LevelEndSequenceQuillTotalController : MonoBehaviour
{
    private static readonly string mEffectIdentifierTotal = "ResultsQuillTotal";
    private static readonly string mEffectIdentifierTotalIncreased = "ResultsQuillTotalIncreased";
    private static readonly string mEffectIdentifierTotalDecreased = "ResultsQuillTotalDecreased";

    private VisualEffects mVisualEffects;

    private void Awake ()
    {
        mVisualEffects = this.GetComponentWithAssert<VisualEffects>();
    }

    public void OnShowQuillTotal ()
    {
        mVisualEffects.PlayOneShotEffect(mEffectIdentifierTotal);
        EventDispatcher<LevelEndSequenceShowQuillTotalEvent>.Dispatch();
    }

    public void OnShowQuillTotalIncreased ()
    {
        mVisualEffects.PlayOneShotEffect(mEffectIdentifierTotalIncreased);
        EventDispatcher<LevelEndSequenceShowQuillTotalMultipliedEvent>.Dispatch();
    }

    public void OnShowQuillTotalDecreased ()
    {
        mVisualEffects.PlayOneShotEffect(mEffectIdentifierTotalDecreased);
        EventDispatcher<LevelEndSequenceShowQuillTotalMultipliedEvent>.Dispatch();
    }
}
