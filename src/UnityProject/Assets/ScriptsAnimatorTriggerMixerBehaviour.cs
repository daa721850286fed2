/*
 * Fires an Animator trigger when a clip becomes dominant on the track. Each frame it picks the
 * input whose weight is highest and above 0.5, and calls SetTrigger only when that clip's
 * parameter differs from the last frame's. This stops a held clip firing every frame.
 * lastParameterId resets when the graph starts.
 */
using UnityEngine;
using UnityEngine.Playables;

public class AnimatorTriggerMixerBehaviour : PlayableBehaviour
{
    // NOTE: This function is called at runtime and edit time.  Keep that in mind when setting the values of properties.
    int lastParameterId = -1;
    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        var trackBinding = playerData as Animator;

        if (!trackBinding)
            return;

        int inputCount = playable.GetInputCount();

        int mainParameterId = -1;
        // Acts as the threshold: weights 0.3 and 0.7 select the second input, while two inputs at
        // exactly 0.5 select none.
        float mainWeight = 0.5f;

        for (int i = 0; i < inputCount; i++)
        {
            float inputWeight = playable.GetInputWeight(i);
            if (mainWeight < inputWeight)
            {
                mainWeight = inputWeight;
                ScriptPlayable<AnimatorTriggerBehaviour> inputPlayable = (ScriptPlayable<AnimatorTriggerBehaviour>)playable.GetInput(i);
                AnimatorTriggerBehaviour input = inputPlayable.GetBehaviour();
                mainParameterId = input.parameterId;
            }
        }

        // If one clip's parameter stays dominant across frames it fires once; a frame with no
        // dominant input sets -1, so the same parameter fires again when it returns.
        if (mainParameterId != -1 && mainParameterId != lastParameterId)
        {
            trackBinding.SetTrigger(mainParameterId);
        }
        lastParameterId = mainParameterId;
    }

    public override void OnGraphStart(Playable playable)
    {
        lastParameterId = -1;
    }
}
