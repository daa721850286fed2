/*
 * Each physics step, while the path follower is enabled, the enemy is turned to face left when its
 * displacement a little ahead on the path has negative x, and right otherwise, including when x is
 * zero.
 */
using UnityEngine;

[RequireComponent(typeof(FaceDirection))]
public class SetFaceDirectionFromPathFollower : MonoBehaviour
{
    public PathFollowerAgent PathFollowerAgent;
    public float Anticipation;

    private FaceDirection mFaceDirection;

    private void Awake()
    {
        mFaceDirection = this.GetComponentWithAssert<FaceDirection>();
    }

    private void FixedUpdate()
    {
        if (PathFollowerAgent.enabled)
        {
            Vector3 displacement = PathFollowerAgent.PathFollower.GetDisplacement(Anticipation);
            var setDirection = displacement.x < 0 ? Level2DDirection.Left : Level2DDirection.Right;
            mFaceDirection.RotateToDirection(setDirection);
        }
    }
}
