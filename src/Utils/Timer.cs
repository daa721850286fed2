/*
 * Countdown that the caller advances through Update. It reports a timeout once and stops itself;
 * it can also be reset, looped or queried.
 */
using UnityEngine;

public class Timer
{
    public float TimeLimit;

    private float mTimeElapsed;
    private bool mRunning;

    // Returns if the timer has timed out or not (Updated the timer), if its not running it returns false
    public bool Update(float deltaTime)
    {
        if (mRunning)
        {
            // The check runs before adding, so the timeout is reported on the call after elapsed
            // reaches the limit: with a limit of 1 and steps of 0.5, the third call returns true.
            if (mTimeElapsed >= TimeLimit)
            {
                StopTimer();
                return true;
            }

            mTimeElapsed += deltaTime;
        }

        return false;
    }

    public bool Update()
    {
        return Update(Time.deltaTime);
    }


    public float GetTimeRemaining()
    {
        return TimeLimit - mTimeElapsed;
    }

    public float GetTimeElapsed()
    {
        return mTimeElapsed;
    }

    public float GetNormalisedTimeElapsed()
    {
        return (mTimeElapsed / TimeLimit);
    }


    public void ResetAndStartTimer()
    {
        ResetTimer();
        StartTimer();
    }

    public void LoopTimer()
    {
        // Keeps the overshoot, so 1.2 elapsed with a limit of 1 restarts at 0.2.
        mTimeElapsed = Mathf.Repeat(mTimeElapsed, TimeLimit);
        StartTimer();
    }

    public void ResetTimer()
    {
        mTimeElapsed = 0;
    }

    public void StartTimer()
    {
        mRunning = true;
    }

    public void StopTimer()
    {
        mRunning = false;
    }

    public bool IsRunning()
    {
        return mRunning;
    }
}
