/*
 * Rotates this object in LateUpdate around the forward axis of another transform, using an angle
 * that grows by AnglePerSecond every second.
 */
using UnityEngine;

public class RotateAboutAxis : MonoBehaviour
{
    public Transform TransformToRotateAbout;
    public float AnglePerSecond;

    private float mTotalAngle;

    void LateUpdate()
    {
        // The accumulated angle wraps once it passes 360. For example, 350 plus 20 becomes 10.
        // Each frame rotates by this total, not by the frame's increment.
        mTotalAngle += AnglePerSecond * Time.deltaTime;
        if (mTotalAngle > 360)
        {
            mTotalAngle -= 360;
        }
        transform.Rotate(TransformToRotateAbout.forward, mTotalAngle);
    }
}
