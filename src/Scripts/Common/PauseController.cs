/// <summary>
/// Game-wide pause. Every Pause(true) must be matched by a Pause(false); the game stays paused while any
/// caller still holds a pause, so pauses taken by different systems can overlap.
/// </summary>
public class PauseController : Singleton<PauseController>
{
    private int mPauseCount;

    public bool IsPaused
    {
        get { return mPauseCount > 0; }
    }

    public void Pause(bool pause)
    {
        if (pause)
        {
            mPauseCount++;
        }
        else if (mPauseCount > 0)
        {
            mPauseCount--;
        }
    }
}
