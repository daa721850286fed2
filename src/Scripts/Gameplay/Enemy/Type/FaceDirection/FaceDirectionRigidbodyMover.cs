/*
 * Each physics step advances the rotation tween and applies its offset through the RigidbodyMover,
 * if one was found.
 */
using UnityEngine;

public class FaceDirectionRigidbodyMover : FaceDirection
{
    private RigidbodyMover mRigidbodyMover;

    void Awake()
    {
        mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
    }

    void FixedUpdate()
    {
        if (!mRigidbodyMover)
        {
            return;
        }
        TweenValue();

        mRigidbodyMover.AddToRotation(GetTweenOffset());
    }
}
