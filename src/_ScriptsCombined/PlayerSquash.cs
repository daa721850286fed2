/*
 * Plays a landing squash overlay on the animator only after the player has really been airborne.
 * MyUpdate runs a two-state ground machine. Leaving the ground starts a countdown of
 * DefinitelyOffFloorDuration, and only when it runs out does the mode become NotOnFloor. Touching
 * ground from NotOnFloor triggers the squash unless it was suppressed for that frame. MyStart must
 * run first to supply PlayerLogic.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSquash
{
    // How long to wait for a 'grounded' event, until you are definitely off the ground
    public float DefinitelyOffFloorDuration = 0.21f;

    public enum SquashMode
    {
        Null = 0,
        Off,
        DefaultMainPlayer
    }

    private enum GroundMode
    {
        Null = 0,
        OnFloor,
        NotOnFloor
    }

    private GroundMode mGroundMode;
    private float mDefinitelyOffFloorCountdown;

    private PlayerLogic mLogic;

    private SquashMode mSquashMode;
    private bool isSquashIgnoredThisFrame;

    public PlayerSquash()
	{
	}

    /// <summary>
    /// Returns the previous mode so a caller can restore it afterwards.
    /// </summary>
    public SquashMode SetSquashMode(SquashMode newMode)
    {
        SquashMode oldMode = mSquashMode;
        mSquashMode = newMode;
        return oldMode;
    }

    /// <summary>
    /// The flag is cleared at the end of every MyUpdate, so this must be called before MyUpdate in
    /// the same frame to have any effect.
    /// </summary>
    public void SetIgnoreSquashThisFrame()
    {
        isSquashIgnoredThisFrame = true;
    }

    private void SetGroundMode(GroundMode newMode)
    {
        mGroundMode = newMode;
    }

    private void TriggerSquash()
    {
        // Null and Off both play nothing.
        switch (mSquashMode)
        {
            case SquashMode.Off:
            break;
            case SquashMode.DefaultMainPlayer:

            mLogic.AnimatorLayers.LayerSquash.Play(
                PlayerAnimationHash.AnimatorStateYLSquashOverlay);

            break;
        }
    }

    public void MyStart(PlayerLogic logic)
    {
        mLogic = logic;

        SetGroundMode(GroundMode.OnFloor);
        SetSquashMode(SquashMode.DefaultMainPlayer);
    }

    public void MyUpdate()
    {
        bool isGroundedNow = mLogic.Ground.IsGrounded;        
        switch(mGroundMode)
        {
            case GroundMode.OnFloor:

            if (isGroundedNow)
            {
                // Each grounded frame refills the countdown, so hops shorter than 0.21 s never
                // reach NotOnFloor and land without a squash.
                mDefinitelyOffFloorCountdown = DefinitelyOffFloorDuration;
            }
            else
            {
                int countdownStatusPost = MoveMath.CountdownToZeroStatus(ref mDefinitelyOffFloorCountdown);
                bool isJustOverLimit = countdownStatusPost <= 0;
                if (isJustOverLimit)
                {
                    SetGroundMode(GroundMode.NotOnFloor);
                }                
            }
            
            break;
            case GroundMode.NotOnFloor:

            if (isGroundedNow)
            {
                // The mode returns to OnFloor even when the squash is skipped for this frame.
                SetGroundMode(GroundMode.OnFloor);
                
                if(!isSquashIgnoredThisFrame)
                {
                    TriggerSquash();
                }
            }
            break;
        }

        isSquashIgnoredThisFrame = false;
    }
}
