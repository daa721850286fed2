/*
 * Counts down a time limit while the component is enabled, then stops itself and sends
 * TimerControllerTimerExpiredEvent through the sibling ObjectEventDispatcher. Awake builds the
 * Timer and disables the component, so Update only ticks between StartTimer, which resets the
 * timer and enables the component, and StopTimer, which disables it again. With ShowTimerHUD set,
 * starting and stopping also show or hide the HUD's generic timer and post the loop audio events.
 * Turning the component off any other way while the game is not paused stops a running timer.
 */
using UnityEngine;
using UnityEngine.Assertions;
using NodeCanvas.Framework;


public class TimerController : MonoBehaviour
{

    public float TimeLimit;

    public bool ShowTimerHUD = false;
    public bool UseUnscaledTime = false;

    public SerialisedWwiseID PlayTimerLoop;
	
	public SerialisedWwiseID StopTimerLoop;
	
	public SerialisedWwiseID TimerDingSound;

    private Timer mTimer = null;

    private ObjectEventDispatcher mObjectEventDispatcher = null;

    public ObjectEventDispatcher ObjectEventDispatcher
    {
        get { return mObjectEventDispatcher; }
    }

    public bool IsTimeLimitValid
    {
        get { return TimeLimit > 0; }
    }

    private void Awake()
    {
        mTimer = new Timer();
        // TimeLimit is copied into the Timer once here; no code here pushes later edits of the
        // field into mTimer.
        mTimer.TimeLimit = TimeLimit;

        mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();

        // Starts disabled so Update never advances the timer before StartTimer is called.
        this.enabled = false;
    }

    private void Update()
    {
        // Unscaled delta keeps counting when timeScale is 0 or slowed; scaled delta follows game
        // speed.
        float delta = UseUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
        bool expired = mTimer.Update(delta);
        if (expired)
        {
            // Stopping first means the timer is stopped and the component disabled by the time
            // listeners get the expired event.
            StopTimer();

            if (ShowTimerHUD && TimerDingSound.IsValid())
            {
                AudioEngine.PostEvent(TimerDingSound, CameraManager.Instance.gameObject);
            }

            mObjectEventDispatcher.Dispatch<TimerControllerTimerExpiredEvent>();
        }
    }

    private void OnDisable()
    {
        // While paused, disabling the component leaves the timer running, so it can carry on once
        // Update runs again.
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // Also reached from StopTimer itself, because setting enabled to false calls OnDisable.
        if (mTimer != null && mTimer.IsRunning())
        {
            StopTimer();
        }
    }

    public void StartTimer()
    {
        mTimer.ResetAndStartTimer();

        if (ShowTimerHUD)
        {
            var hudController = DestroyableMonoBehaviourSingleton<HudController>.instance;
            hudController.SetGenericTimerShown(true);
            // The HUD gets the Timer object itself, so it reads the same instance that Update
            // advances.
            hudController.SetGenericTimer(mTimer);

            if (PlayTimerLoop.IsValid())
            {
                AudioEngine.PostEvent(PlayTimerLoop, CameraManager.Instance.gameObject);
            }
        }
        // Enabling comes last, so the first tick happens on the next frame's Update.
        this.enabled = true;
    }

    public void StopTimer()
    {
        mTimer.StopTimer();
        if (ShowTimerHUD)
        {
            DestroyableMonoBehaviourSingleton<HudController>.instance.SetGenericTimerShown(false);

            if (StopTimerLoop.IsValid())
            {
                AudioEngine.PostEvent(StopTimerLoop, CameraManager.Instance.gameObject);
            }
        }
        this.enabled = false;
    }

}
