/*
 * Serializable per-level settings stored in WorldData.levels: name ids, quill and token maximums,
 * bee guard data, preview music and a time limit.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelData
{
    public int nameIndex;
    public int nameHash;

    public int quillMaximum = 0;
    public int trowzaTokenMaximum = 0;

    // Beeguard Objectives
    public BeeGuardData beeGuardData;

    public AK.Wwise.Event previewMusicEvent = null;

    public bool isTimed = false;
    public int timeLimitSeconds = 0;
}
