using UnityEngine;

[RequireComponent(typeof(RigidbodyMover))]
public class SinkingPlatform : PlatformBehaviour, IResettable
{
    // The speed at which the platform will sink after the player lands on it
    public float SinkSpeed;

    // The speed at which the platform will rise back to it's default position
    public float RiseSpeed;

    // Wwise RTPC to handle the sinking audio as it sinks
    public AK.Wwise.RTPC DisplacementRTPC;

    private bool mSinking;
    private float mSunkDisplacement;

    private RigidbodyMover mRigidbodyMover;

    private void Awake()
    {
        mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
    }

    public void DoReset()
    {
        // Disabling also clears mSinking through OnDisable, unless the game is paused.
        this.enabled = false;
    }

    private void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        // An enable during a pause keeps the current sunk depth. Any other enable starts counting
        // from zero.
        mSunkDisplacement = 0;
    }

    private void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        mSinking = false;
        this.enabled = false;
    }

    private void FixedUpdate()
    {
        if (mSinking)
        {
            float distance = Time.deltaTime * SinkSpeed;
            mSunkDisplacement += distance;
            mRigidbodyMover.AddToPosition(Vector3.down * distance);
        }
        else if (mSunkDisplacement > 0)
        {
            // Example: RiseSpeed 2 at 0.02 seconds per step rises 0.04. With only 0.03 left, it
            // rises 0.03 and disables itself.
            float distance = Time.deltaTime * RiseSpeed;

            // If we would overshoot, set the distance to what is left 
            // and disable this script
            if (distance > mSunkDisplacement)
            {
                distance = mSunkDisplacement;
                this.enabled = false;
            }

            mSunkDisplacement -= distance;
            mRigidbodyMover.AddToPosition(Vector3.up * distance);
        }

        // Sent every step, so the RTPC reads 0 on the last rising step.
        DisplacementRTPC.SetValue(this.gameObject, mSunkDisplacement);
    }

    public override void EnterPlatform()
    {
        // Enabling first makes sure FixedUpdate runs the sink that the flag below requests.
        this.enabled = true;

        mSinking = true;
    }

    public override void LeavePlatform()
    {
        mSinking = false;
    }
}
