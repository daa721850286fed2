/*
 * Gives the base class's per-frame RTPC a float animator parameter, whose name is hashed once in
 * Awake after the base has found the Animator.
 */
using UnityEngine;

public class BindAnimatorFloatToRTPC : BindAnimatorValueToRTPC
{
    public string AnimatorParameter;
    private int mAnimatorParameterHash;

    protected override void Awake()
    {
        base.Awake();
        mAnimatorParameterHash = Animator.StringToHash(AnimatorParameter);
    }

    protected override float GetValue()
    {
        return mAnimator.GetFloat(mAnimatorParameterHash);
    }
}
