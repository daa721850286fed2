/*
 * Switches a checkpoint to its skipper model after the player has been reset to it enough times.
 * It counts PlayerResetToCheckpointEvents with IsResetTo whose Checkpoint is this
 * LevelCheckpoint's SpawnPoint, and clears the count on LevelResetEvent. After each change it
 * shows SkipperModelRoot once the count reaches ResetToAmountToEnableSkip and CanBeSkippedFrom is
 * set, and the default model otherwise. Enabling skip turns Update on for one frame to start
 * SkipperFSM.
 */
using UnityEngine;
using NodeCanvas.StateMachines;

[DisallowMultipleComponent]
[RequireComponent(typeof(LevelCheckpoint))]
public class LevelCheckpointSkipper : MonoBehaviour
{
    public IntVariable ResetToAmountToEnableSkip;
    public LevelCheckpointModel SkipperModelRoot;
    public FSMOwner SkipperFSM;

    public bool CanBeSkippedFrom = true;

    private LevelCheckpoint mLevelCheckpoint;
    private int mResetToCount;
    private bool mEnableSkipper;

    private void Awake()
    {
        mLevelCheckpoint = this.GetComponentWithAssert<LevelCheckpoint>();

        EventDispatcher<PlayerResetToCheckpointEvent>.Subscribe(OnPlayerResetToCheckpointEvent);
        EventDispatcher<LevelResetEvent>.Subscribe(OnLevelResetEvent);
    }

    private void Start()
    {
        // Disabled first, because UpdateSkipEnabled may turn it back on. With
        // ResetToAmountToEnableSkip at 0, the skipper model shows at start and SkipperFSM starts
        // on the first Update.
        enabled = false;

        UpdateSkipEnabled();
    }

    private void OnDestroy()
    {
        EventDispatcher<PlayerResetToCheckpointEvent>.Unsubscribe(OnPlayerResetToCheckpointEvent);
        EventDispatcher<LevelResetEvent>.Unsubscribe(OnLevelResetEvent);
    }

    private void Update()
    {
        if (mEnableSkipper)
        {
            SkipperFSM.StartBehaviour();
        }

        // Update runs for a single frame per enable.
        enabled = false;
    }

    private void OnPlayerResetToCheckpointEvent(PlayerResetToCheckpointEvent eventParams)
    {
        // Any event for this SpawnPoint re-applies the model choice, but only IsResetTo events
        // raise the count.
        if (eventParams.Checkpoint == mLevelCheckpoint.SpawnPoint)
        {
            if (eventParams.IsResetTo)
            {
                mResetToCount++;
            }

            UpdateSkipEnabled();
        }
    }

    private void OnLevelResetEvent(LevelResetEvent eventParams)
    {
        mResetToCount = 0;

        UpdateSkipEnabled();
    }

    private void UpdateSkipEnabled()
    {
        // Example: with the amount at 3, the third qualifying reset makes the count 3 and enables
        // skip. Each later qualifying event re-enters this branch and starts SkipperFSM again the
        // next frame.
        if (CanBeSkippedFrom && mResetToCount >= ResetToAmountToEnableSkip)
        {
            mLevelCheckpoint.SetModelRoot(SkipperModelRoot);
            mEnableSkipper = true;
            enabled = true;
        }
        else
        {
            mLevelCheckpoint.SetModelRootToDefault();
        }
    }
}
