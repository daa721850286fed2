/*
 * Puts the attached rigidbody to sleep on Awake and again whenever DoReset is called.
 */
using UnityEngine;

public class RigidbodySleepOnAwake : MonoBehaviour, IResettable
{
    Rigidbody mRigidbody;

    private void Awake()
    {
        mRigidbody = this.GetComponentWithAssert<Rigidbody>();
        mRigidbody.Sleep();
    }

    public void DoReset()
    {
        mRigidbody.Sleep();
    }
}
