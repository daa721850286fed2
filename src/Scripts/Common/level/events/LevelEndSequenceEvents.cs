/*
 * Event parameters telling whether the challenge level ended in success, false by default.
 */
using UnityEngine;
public class LevelEndSequenceChallengeFinishedEvent : EventParams
{
    public bool Success = false;
}
