/*
 * Each frame, leans a path-following enemy toward the normalized displacement its path follower
 * returns for RotationAnticipation ahead.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyLeaning))]
public class JetpackController : MobileEnemyController
{
    public float RotationAnticipation;

    private EnemyLeaning mLeaning;

    protected override void Awake()
    {
        base.Awake();
        mLeaning = this.GetComponentWithAssert<EnemyLeaning>();
    }

    void Update()
    {
        Vector3 lookDir = mPathFollower.GetDisplacement(RotationAnticipation);
        lookDir.Normalize();
        mLeaning.Apply(lookDir);
    }
}
