/*
 * Base for spin components that work out a rotation for each step from speeds per axis in degrees
 * per second. With spinTime zero, the spin never stops. With spinTime positive, a tween spreads
 * speed times spinTime of rotation over spinTime seconds and then stops. Subclasses call
 * UpdatePosition from their update loop and apply the result.
 */
using UnityEngine;

public abstract class SimpleRotateBase : MonoBehaviour
{
    public float spinspeedx;
    public float spinspeedy;
    public float spinspeedz;

    [Header("Spin for set time.")]
    public ETweens tweenType = ETweens.Linear;

    /// <summary>
    /// Read only in OnEnable, so changes take effect on the next enable.
    /// </summary>
    [Tooltip("Zero to spin infinitely.")]
    public float spinTime;
    public bool useUnscaledTime;

    private TweenVector3 mTween;

    protected virtual void Awake()
    {
    }

    protected virtual void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // For example, spinspeedy 90 and spinTime 2 give a tween from (0,0,0) to (0,180,0) over 2
        // seconds.
        if (spinTime > 0)
        {
            Vector3 spinVector = new Vector3(spinspeedx, spinspeedy, spinspeedz) * spinTime;
            // The tween is rebuilt on each unpaused enable, so the timed spin restarts.
            mTween = new TweenVector3(tweenType, Vector3.zero, spinVector, spinTime);
        }
    }

    protected Quaternion UpdatePosition()
    {
        float deltaTime = useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;

        if (mTween != null)
        {
            if (mTween.IsTweening())
            {
                Vector3 old = mTween.CurrentValue;
                // Only the change since the last step is returned, so adding up the steps gives
                // the tween's total rotation.
                Vector3 amount = mTween.TweenValue(deltaTime) - old;

                return Quaternion.Euler(amount);
            }
            // Once the timed spin has finished, no rotation is returned until the next enable.
            return Quaternion.identity;
        }
        else
        {
            // Without a tween, the rotation for each step is the speed times deltaTime. For
            // example, spinspeedz 45 at 0.02 seconds gives 0.9 degrees.
            return Quaternion.Euler(spinspeedx * deltaTime, spinspeedy * deltaTime, spinspeedz * deltaTime);
        }
    }
}
