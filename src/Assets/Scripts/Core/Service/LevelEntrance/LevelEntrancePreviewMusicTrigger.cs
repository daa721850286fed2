/*
 * Trigger sender that routes preview-music enter and exit callbacks to LevelEntrance.
 */
using UnityEngine;

public class LevelEntrancePreviewMusicTriggerEventSender : TriggerEventSender<LevelEntrancePreviewMusicTriggerEventSender, LevelEntrance>
{
}
