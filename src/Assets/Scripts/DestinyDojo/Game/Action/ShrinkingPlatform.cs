using UnityEngine;

///<summary>
/// A platform that shrinks while the player is on it
/// Note: this platform messes with the player's logic to set it standing
/// so it can have side effects if there are long delays between player jumping off and the platform resetting.
///</summary>
public class ShrinkingPlatform : MonoBehaviour, IResettable
{
    public GameObject Platform;
    //platform is shrunken to this scale
    public Vector3 ShrunkenScale = new Vector3(0.0f, 0.5f, 0.5f);
    public ETweens TweenEase;
    public float ShrinkTime = 1.5f;
    public float ShrinkTimeToFinishShrink = 1.0f;
    public float PauseAfterJumpOff = 0.5f;
    public float PauseAfterFullyShrunk = 1.0f;
    
    private PlayerLogic mPlayer;
    private Vector3 mStartScale;
    private TweenFloat mTween;
    
    private float mShrinkTimer = 0f;
    private float mWaitTimer = 0f;

    private State mState = State.Idle;
    
    private void Awake()
    {
        mStartScale = Platform.transform.lossyScale; //our lossy scale may not be 1 1 1 but the child scale will be

        mTween = new TweenFloat(TweenEase, 0.0f, 1.0f, ShrinkTime, 0.0f);
    }

    void Start()
    {
        // Only player 0 is watched for standing on the platform.
        mPlayer = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0);
    }

    private void FixedUpdate()
    {
        switch(mState)
        {
            case State.Idle:
                //contact the platform
                if (mPlayer.Ground.IsGrounded && mPlayer.Ground.GroundObject == Platform)
                {
                    mState = State.Shrinking;
                }
                break;
            case State.Shrinking:
                mShrinkTimer += Time.deltaTime;
                // Example: with ShrinkTime 1.5 and ShrinkTimeToFinishShrink 1.0, standing for 1
                // second commits the platform to shrink away. After that, leaving no longer pauses
                // it.
                if (mShrinkTimer >= ShrinkTimeToFinishShrink)
                {
                    //grounded but almost shrunk
                    mState = State.AlmostFinishedShrink;
                }
                // Checked after the timer test, so leaving on the same step overrides the switch
                // to AlmostFinishedShrink.
                if (!mPlayer.Ground.IsGrounded || mPlayer.Ground.GroundObject != Platform)
                {
                    //Player fell or jumped off the platform, so pause the shrinking and wait for it to reset
                    mState = State.Pause;
                    mWaitTimer = PauseAfterJumpOff;
                }
                break;
            case State.AlmostFinishedShrink:
                mShrinkTimer += Time.deltaTime;
                if (mShrinkTimer >= ShrinkTime)
                {
                    //fully shrunk
                    mState = State.Pause;
                    mWaitTimer = PauseAfterFullyShrunk;
                    // Hidden while paused. In this pause the timer stays at ShrinkTime, so the
                    // platform reappears fully shrunk and then grows.
                    Platform.SetActive(false);
                }
                break;
            case State.Pause:
                mWaitTimer -= Time.deltaTime;
                if (mWaitTimer <= 0)
                {
                    mState = State.Growing;
                    Platform.SetActive(true);
                }
                //contact the platform
                if (mPlayer.Ground.IsGrounded && mPlayer.Ground.GroundObject == Platform)
                {
                    mState = State.Shrinking;
                }
                break;
            case State.Growing:
                // Growing runs the same timer back down, so regrowth takes as long as the shrink
                // had progressed.
                mShrinkTimer -= Time.deltaTime;
                if (mShrinkTimer <= 0)
                {
                    mState = State.Idle;
                }
                //contact the platform
                if (mPlayer.Ground.IsGrounded && mPlayer.Ground.GroundObject == Platform)
                {
                    mState = State.Shrinking;
                }
                break;
            default:
                break;
        }
        // Clamping keeps the tween input within 0 to 1, even when a step overshoots ShrinkTime or
        // drops below zero.
        mShrinkTimer = Mathf.Clamp(mShrinkTimer, 0f, ShrinkTime);

        // Example: a timer of 0.75 with ShrinkTime 1.5 feeds 0.5 into the ease before lerping the
        // scale.
        float tweenPercentage = mTween.EvaluateT(mShrinkTimer / ShrinkTime);
        Vector3 newScale = Vector3.Lerp(mStartScale, ShrunkenScale, tweenPercentage);
        Platform.transform.localScale = newScale;
    }

    public void DoReset()
    {
        Platform.transform.localScale = mStartScale;
        mShrinkTimer = 0f;
        mWaitTimer = 0f;
        mState = State.Idle;
    }

    private enum State
    {
        Idle,
        Shrinking,
        AlmostFinishedShrink,
        Pause,
        FullyShrunk,
        Growing,
    }
}
