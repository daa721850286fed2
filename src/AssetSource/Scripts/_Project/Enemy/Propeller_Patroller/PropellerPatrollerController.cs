/*
 * Tilts a path-following flying enemy toward where its path is heading and feeds smoothed leaning
 * values to its animator. Both run in FixedUpdate and stop once the enemy is dead. The tilt is
 * eased twice: once away from the rest rotation captured in Awake, then from the current rotation,
 * so it both stays limited and changes gradually.
 */
using UnityEngine;

public class PropellerPatrollerController : MobileEnemyController
{
    private static readonly int sFlyXHash = Animator.StringToHash("FlyX");
    private static readonly int sFlyYHash = Animator.StringToHash("FlyY");

    public float BobbingStrength = 25f;
    public float BobbingSpeed = 0.5f;

    [Range(0, 1)]
    public float BobbingAnticipation = 0.25f;

    public float AnimLeaningStrength = 5f;
    public float AnimLeaningAnticipation;

    private Quaternion mInitialRotation;
    private Vector2 mAnimLeaning;

    protected override void Awake()
    {
        base.Awake();
        mInitialRotation = RigidBody.rotation;
    }

    public void BobFollowingPath()
    {
        // The displacement is sampled a little ahead on the path; the copy keeps its original
        // vertical sign for the check below.
        Vector3 directionToRotate = mPathFollower.PathFollower.GetDisplacement(BobbingAnticipation);
        Vector3 realDisplacement = directionToRotate;
        
        directionToRotate *= mPathFollower.PathFollower.Direction.GetScalar();

        // The vector is flipped so its x is never positive, and then y gets back the sign of the
        // real vertical motion.
        if (directionToRotate.x > 0)
            directionToRotate *= -1;

        if (realDisplacement.y < 0)
            directionToRotate.y = directionToRotate.y * -1;

        Quaternion targetRotation = Quaternion.LookRotation(-EnemyMain.transform.forward,
            Vector3.Cross(-EnemyMain.transform.forward,
                directionToRotate.normalized));

        // Quaternion.Lerp clamps t, so with BobbingStrength 25 and a 0.02 fixed step the tilt goes
        // halfway from rest toward the target; the second Lerp then moves only 1% of the way per
        // step at BobbingSpeed 0.5.
        targetRotation = Quaternion.Lerp(mInitialRotation, targetRotation, BobbingStrength * Time.deltaTime);
        targetRotation = Quaternion.Lerp(RigidBody.rotation, targetRotation, BobbingSpeed * Time.deltaTime);

        RigidBody.MoveRotation(targetRotation);
    }

    private void ApplyAnimLeaning()
    {
        Vector3 directionToLean = mPathFollower.PathFollower.GetDisplacement(AnimLeaningAnticipation).normalized;
        // Only x and y of the normalized direction are kept when it becomes a Vector2.
        mAnimLeaning = Vector2.Lerp(mAnimLeaning, directionToLean, AnimLeaningStrength * Time.deltaTime);

        Animator.SetFloat(sFlyXHash, mAnimLeaning.x);
        Animator.SetFloat(sFlyYHash, mAnimLeaning.y);
    }

    private void FixedUpdate()
    {
        if (IsDead)
            return;

        if (BobbingStrength > 0)
            BobFollowingPath();

        ApplyAnimLeaning();
    }
}
