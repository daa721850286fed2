/*
 * Per-clip data for a conversation playable: which TextData and which entry index to show.
 */
using System;
using UnityEngine;

[Serializable]
public class ConversationBehaviour : UnityEngine.Playables.PlayableBehaviour
{
    public TextData textData;
    public int textIndex;
    public int textHash;
}
