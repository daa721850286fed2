/*
 * Starts a conversation when an object tagged as the player enters this trigger, either at once or
 * after Delay seconds, and winds it down when the player leaves. Leaving finishes the
 * conversation, while disabling the component stops it abruptly. Both paths also cancel a delayed
 * start still waiting in its coroutine. The started conversation is kept in a field so that both
 * paths can reach it.
 */
using System.Collections;
using static ConversationManager;
using NodeCanvas.Tasks.Actions;
using Rewired;
using UnityEngine;


public class StartConversationOnTriggerEnter : MonoBehaviour
{
    public TextData ConversationData;

    public Conversation.Progression Progression;
    public Conversation.Priority Priority;

    public bool KeepDialogVisible;

    public FloatReference Delay;

    private ActorControllerManager mActorControllerManager;
    /// <summary>
    /// Holds the last conversation started here. It is not cleared after a stop or finish, so a
    /// later Stop acts on that same object again.
    /// </summary>
    private Conversation mConversationProgress;

    private void Awake()
    {
        mActorControllerManager = GetComponent<ActorControllerManager>();
    }
    private void OnDisable()
    {
        Stop(true);
    }

    private void Stop(bool interrupt)
    {
        // Cancels a pending delayed start. For example, with Delay at 2 and the player leaving
        // after 1 second, no conversation is started.
        StopAllCoroutines();

        if (mConversationProgress != null)
        {
            if (interrupt)
            {
                mConversationProgress.Stop();
            }
            else
            {
                mConversationProgress.Finish();
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!isActiveAndEnabled)
        {
            return;
        }

      
        if (!other.gameObject.CompareTag(Tags.TagPlayer))
        {
            return;
        }

        if (Delay.Value <= 0f)
        {
            mConversationProgress = DestroyableMonoBehaviourSingleton<ConversationManager>.instance.StartConversation(ConversationData, mActorControllerManager, Progression, Priority, KeepDialogVisible, null);
        }
        else
        {
            StartCoroutine(StartConversation(Delay.Value));
        }
    }

    private IEnumerator StartConversation(float delay)
    {
        yield return Yielders.Seconds(delay);

        mConversationProgress = DestroyableMonoBehaviourSingleton<ConversationManager>.instance.StartConversation(ConversationData, mActorControllerManager, Progression, Priority, KeepDialogVisible, null);
    }
    private void OnTriggerExit(Collider other)
    {
        if (!isActiveAndEnabled)
        {
            return;
        }

        if (!other.gameObject.CompareTag(Tags.TagPlayer))
        {
            return;
        }

        Stop(false);
    }
}
