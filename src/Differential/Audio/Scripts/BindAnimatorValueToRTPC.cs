/*
 * Base for components that each frame read a value from this object's Animator through the
 * subclass's GetValue and send it as an RTPC. The RTPC goes to PlayOn when it is set, or to this
 * object otherwise.
 */
using UnityEngine;

[RequireComponent( typeof(Animator) )]
public abstract class BindAnimatorValueToRTPC : MonoBehaviour
{
    public AK.Wwise.RTPC RTPC;

    [Header("Optional override, will use this object if null")]
    public GameObject PlayOn;
    protected Animator  mAnimator;

    protected virtual void Awake()
    {
        mAnimator = this.GetComponentWithAssert<Animator>();
    }

    private void Update()
    {
        float value = GetValue();

        AudioEngine.SetRTPCValue(RTPC.ID, value, PlayOn ? PlayOn : this.gameObject);
    }

    protected abstract float    GetValue();
}
