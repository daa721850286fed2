/*
 * Turns a conversation track's clip weights into conversation text during play mode. Each frame,
 * the strongest input weighing over 0.5 wins. The first frame with a winner starts a
 * timeline-driven, cutscene-priority conversation for the bound ActorControllerManager, and every
 * frame after that passes the chosen text and index to it. When no clip wins, ChangeText receives
 * null and -1. Stopping the graph cancels the conversation.
 */
using UnityEngine;
using UnityEngine.Playables;

public class ConversationMixerBehaviour : PlayableBehaviour
{
    private ConversationManager.Conversation conversation;

    public override void OnGraphStop(Playable playable)
    {
        if (conversation != null)
        {
            conversation.Cancel();
        }
    }

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        if (Application.isPlaying)
        {
            var trackBinding = playerData as ActorControllerManager;

            if (!trackBinding)
            {
                return;
            }

            // Starting at 0.5 means a clip must weigh more than half: in a 0.5/0.5 crossfade no
            // clip wins, while weights 0.3 and 0.7 pick the second. The strict comparison gives
            // ties to the earlier input.
            float bestWeight = 0.5f;
            TextData bestData = null;
            int bestTextIndex = -1;

            int inputCount = playable.GetInputCount();
            for (int i = 0; i < inputCount; ++i)
            {
                float inputWeight = playable.GetInputWeight(i);
                if (bestWeight < inputWeight)
                {
                    bestWeight = inputWeight;
                    ScriptPlayable<ConversationBehaviour> inputPlayable = (ScriptPlayable<ConversationBehaviour>)playable.GetInput(i);
                    ConversationBehaviour info2 = inputPlayable.GetBehaviour();

                    bestData = info2.textData;
                    bestTextIndex = info2.textIndex;
                }
            }
            
            if (bestData != null)
            {
                if (conversation == null)
                {
                    conversation = DestroyableMonoBehaviourSingleton<ConversationManager>.instance.StartConversation(null, trackBinding,
                        ConversationManager.Conversation.Progression.Timeline,
                        ConversationManager.Conversation.Priority.Cutscene, false);
                }

                conversation.ChangeText(bestData, bestTextIndex);
            }
            else if (conversation != null)
            {
                conversation.ChangeText(bestData, bestTextIndex);
            }
        }
    }
}
