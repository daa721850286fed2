/*
 * Each physics step pulls the body toward a fixed point of the camera view and then toward the
 * tracked player, both through the RigidbodyMover fetched in Awake. Both pulls are scaled by
 * Speed, and PlayerInfluence also scales the player pull per axis, so a zero vector there cancels
 * it. Resetting disables the component.
 */
using UnityEngine;

public class KeepOnScreen : MonoBehaviour, IResettable
{
    public Vector2 ViewportPosition;
    public float Speed;

    [Header("Player influencing")]
    public PlayerTargetTracker PlayerTracker;
    public float PlayerOffset;
    public Vector2 PlayerInfluence;

    private RigidbodyMover mRigidbodyMover;

    void Awake()
    {
        mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
    }

    public void FixedUpdate()
    {
        MoveToScreenPosition();
        ApplyPlayerInfluence();
    }

    private void MoveToScreenPosition()
    {
        Vector3 finalPos;
        if (ViewportUtils.Get2DPositionFromViewportPos(ViewportPosition, out finalPos))
        {
            var toPos = finalPos - mRigidbodyMover.transform.position;
            
            // The vector is clamped only when its squared length is over 1, so a far target pulls
            // no harder than Speed. Nearer than one unit the pull shrinks with distance: 0.5 units
            // away gives 0.5 × Speed.
            if(toPos.sqrMagnitude > 1)
            {
                toPos.Normalize();
            }

            mRigidbodyMover.AddToPosition(toPos * Speed);
        }
    }

    private void ApplyPlayerInfluence()
    {
        var toPlayer =
            (PlayerTracker.GetAsTransform().position + Vector3.up * PlayerOffset) -
            mRigidbodyMover.transform.position;

        toPlayer.Scale(PlayerInfluence);

        mRigidbodyMover.AddToPosition(toPlayer * Speed);
    }

    public void DoReset()
    {
        enabled = false;
    }
}
