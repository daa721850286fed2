/*
 * Forwards player-tagged trigger enters and exits to the PlatformBehaviour found at or above this
 * object. Each direction is gated by its own flag.
 */
using UnityEngine;

public class PlatformController : MonoBehaviour
{
    public bool ForwardEnter = true;
    public bool ForwardLeave = true;

    private PlatformBehaviour mPlatformMover;

    private void Awake()
    {
        // Asserts that such a behaviour exists, because both trigger methods call it without a
        // check.
        mPlatformMover = ComponentExtensions.GetComponentInParentWithAssert<PlatformBehaviour>(this);
    }

    public void OnTriggerEnter(Collider other)
    {
        if (ForwardEnter && other.CompareTag(Tags.TagPlayer))
        {
            mPlatformMover.EnterPlatform();
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (ForwardLeave && other.CompareTag(Tags.TagPlayer))
        {
            mPlatformMover.LeavePlatform();
        }
    }
}
