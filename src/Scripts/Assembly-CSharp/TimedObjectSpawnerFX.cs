/*
 * Plays an anticipation effect before each timed spawn. When the spawner's timer is reset or
 * looped and another spawn is allowed, it schedules AnticipationEffectIdentifier through the
 * TimedCallbackManager to play AnticipationTime seconds before the spawn. If the delay is shorter
 * than that, it plays the effect at once. A pending schedule is dropped when the component is
 * disabled outside a pause.
 */
using UnityEngine;

public class TimedObjectSpawnerFX : ObjectSpawnerFX {
    public string AnticipationEffectIdentifier;
    public float AnticipationTime;

    private System.Action mSpawnFXAction;
    private TimedCallbackManager.TimedCallbackData mCallbackData;

    protected override void Awake() {
        base.Awake();
        mObjEventDispatcher.Subscribe<TimedObjectSpawnerTimerResetEvent>(OnTimedObjectTimerResetEvent);
        mSpawnFXAction = SpawnAnticipationFX;
    }

    private void OnDisable() {
        if (Singleton<PauseController>.instance.IsPaused) {
            return;
        }
        ClearScheduledFX();
    }

    private void ClearScheduledFX() {
        if (mCallbackData && MonoBehaviourSingleton<TimedCallbackManager>.exists) {
            MonoBehaviourSingleton<TimedCallbackManager>.instance.RemoveUpdateAction(mCallbackData);
            mCallbackData = null;
        }
    }

    private void OnDestroy() {
        mObjEventDispatcher.Unsubscribe<TimedObjectSpawnerTimerResetEvent>(OnTimedObjectTimerResetEvent);
    }

    private void OnTimedObjectTimerResetEvent(TimedObjectSpawnerTimerResetEvent ev) {
        TimedObjectSpawner timedObjectSpawner = (TimedObjectSpawner)mSpawner;

        if (timedObjectSpawner.CanSpawn()
            && !string.IsNullOrEmpty(AnticipationEffectIdentifier)) {
            // Drops any earlier schedule, so at most one is pending.
            ClearScheduledFX();
            // For example, a 5 s delay with 1.5 s of anticipation schedules the effect 3.5 s after
            // the reset, while a 1 s delay clamps to 0 and the effect plays immediately.
            float timeUntilSpawn = Mathf.Max(0, timedObjectSpawner.SpawnDelaySeconds - AnticipationTime);
            if (timeUntilSpawn > 0) {
                mCallbackData = MonoBehaviourSingleton<TimedCallbackManager>.instance.AddUpdateAction(mSpawnFXAction, timeUntilSpawn, false);
            } else {
                SpawnAnticipationFX();
            }
        }
    }

    private void SpawnAnticipationFX() {
        mVisualEffects.PlayOneShotEffect(AnticipationEffectIdentifier);
        ClearScheduledFX();
    }
}
