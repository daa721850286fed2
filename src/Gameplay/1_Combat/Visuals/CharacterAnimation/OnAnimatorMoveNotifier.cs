/*
 * Forwards the animator's root-motion position and rotation to an assigned receiver. Defining
 * OnAnimatorMove stops Unity from applying root motion itself, and nothing is forwarded while the
 * receiver is unset.
 */
using UnityEngine;

public class OnAnimatorMoveNotifier : MonoBehaviour
{
    Animator mAnimator;

    [Tooltip("Fill in the comoponent to receive the notification")]
    public OnAnimatorMoveReceiver Receiver;

    void Awake()
    {
        mAnimator = GetComponent<Animator>();
    }

    void OnAnimatorMove()
    {
        if ( mAnimator && Receiver )
        {
            Receiver.ReceiveOnAnimatorMove( mAnimator.rootPosition, mAnimator.rootRotation );
        }
    }
}
