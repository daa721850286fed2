/*
 * Keeps a stack of at most three speech bubbles for one actor, with the newest at index 0, and
 * gives the actor a serialized GUID that ActorControllerRegistry and serialized references
 * resolve. AddBubble evicts the oldest bubble when the stack is full and makes the previous front
 * bubble a child of the new one. CloseBubbles, DestroyBubbles and LostFocus clear the bubbles of
 * one conversation, and RemoveBubble closes the gap that a single bubble leaves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

[ExecuteInEditMode]
public class ActorController : MonoBehaviour, ISerializationCallbackReceiver
{
    [ActorName]
    public string actor;

    /// <summary>
    /// Persisted identity, filled lazily by GetGuid and reset by Register when it clashes with
    /// another controller.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private string guid;

    public Transform speechAnchor;
    public Transform mouthAnchor;

    public Transform choiceAnchor;

    public Transform reactionAnchor;

    /// <summary>
    /// Chains controllers that share an actor name, for ActorControllerManager; it is not
    /// serialized.
    /// </summary>
    [NonSerialized, HideInInspector]
    public ActorController next;

    const int STACK_MAX = 3;

    int mStackSize = 0;
    SpeechBubbleController[] mStack = new SpeechBubbleController[STACK_MAX];


    public SpeechBubbleController StackBase
    {
        get { return mStackSize <= 0 ? null : mStack[0]; }
    }

    public bool buttonEnabled
    {
        set
        {
            if (mStackSize > 0)
                mStack[0].buttonEnabled = value;
        }
    }

    public IEnumerator AddBubble(SpeechBubbleController bubble)
    {
        bubble.actorController = this;
        bubble.sceneAnchor = this.transform;
        bubble.mouthAnchor = this.mouthAnchor;
        
        // When the stack is full, the oldest bubble is closed and removed first, so [A,B,C] plus D
        // ends as [D,A,B].
        if (mStackSize >= mStack.Length)
        {
            SpeechBubbleController topController = mStack[mStackSize - 1];

            yield return topController.Close();

            topController.Remove();
            
            if (mStackSize <= mStack.Length && mStackSize > 0)
            {
                mStack[mStackSize - 1] = null;
                mStackSize--;
            }
        }
        
        // The old front bubble starts fading, gets the new bubble as its parent and loses its
        // button before the entries shift one slot back.
        if (mStackSize > 0)
        {
            mStack[0].fadeStart = mStack[0].fadeLength;
            mStack[0].parentBubble = bubble;
            mStack[0].buttonEnabled = false;

            for (int i = mStackSize; i > 0; i--)
                mStack[i] = mStack[i - 1];
        }
        
        mStack[0] = bubble;
        mStackSize++;
    }

    public IEnumerator CloseBubbles(ConversationManager.Conversation conversation, int remain = 0)
    {
        // The remain newest slots are skipped, and each slot is checked again after Close because
        // the stack can change while that coroutine waits.
        for (int i = mStackSize - 1; i >= remain; i--)
        {
            if (mStack[i] != null && mStack[i].parentConversation == conversation)
            {
                yield return mStack[i].Close();

                if (mStack[i] != null)
                    mStack[i].Remove();
            }
        }
    }
    
    public void DestroyBubbles(ConversationManager.Conversation conversation)
    {
        for (int i = mStackSize - 1; i >= 0; i--)
        {
            if (mStack[i] != null && mStack[i].parentConversation == conversation)
                mStack[i].Remove();
        }

        mStackSize = 0;
    }

    public IEnumerator LostFocus(ConversationManager.Conversation conversation)
    {
        if (mStackSize > 0)
        {
            if (!mStack[0].enableStack && !mStack[0].keepVisible)
                yield return CloseBubbles(conversation);
            else
                this.buttonEnabled = false;
        }
    }

    public void RemoveBubble(SpeechBubbleController speechBubbleController)
    {
        for (int i = 0; i < mStackSize; i++)
        {
            if (mStack[i] == speechBubbleController)
            {
                for (int j = i + 1; j < mStackSize; j++)
                    mStack[j - 1] = mStack[j];

                // Slot i now holds the bubble that followed the removed one, and it is reparented
                // to the next newer bubble, or to none at index 0: removing A from [D,A,B] leaves
                // [D,B], with B parented to D.
                if (i + 1 < mStackSize)
                    mStack[i].parentBubble = i <= 0 ? null : mStack[i - 1];

                mStack[mStackSize - 1] = null;
                mStackSize--;
            }
        }
    }

    public void OnDestroy()
    {
        ActorControllerRegistry.Remove(this);
    }

    public void Register()
    {
        // Add fails when another live controller owns this GUID, so clearing it makes GetGuid
        // generate a fresh one for the second Add.
        if (!ActorControllerRegistry.Add(this))
        {
            guid = string.Empty;
            ActorControllerRegistry.Add(this);
        }
    }

    public string GetGuid()
    {
        if (string.IsNullOrEmpty(guid))
        {
            System.Guid newGuid = System.Guid.NewGuid();
            guid = newGuid.ToString();
        }
        
        return guid;
    }

    public void OnBeforeSerialize()
    {
    }

    public void OnAfterDeserialize()
    {
    }
}
