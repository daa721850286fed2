using UnityEngine;

public class SpiderPatrollerController : SpiderController
{
    public Transform[] PatrolPoints = new Transform[0];
    public float MoveSpeed = 2f;
    public float RotationSpeed = 2f;
    public float ArrivalDistance = 0.05f;

    public bool IsRotating { get { return mRotationProgress < 1f; } }
    public bool IsMoving { get; private set; }

    private int mCurrentPointIndex = -1;

    public Vector3 CurrentTargetPoint
    {
        get { return mCurrentPointIndex >= 0 ? PatrolPoints[mCurrentPointIndex].position : transform.position; }
    }

    public void PrepareToNextMove()
    {
        if (PatrolPoints.Length == 0) return;

        mCurrentPointIndex = (mCurrentPointIndex + 1) % PatrolPoints.Length;
        StartRotationTo(CurrentTargetPoint);
        StartRotationAnim();
    }

    public void LookToNextPoint()
    {
        RotateToTarget(RotationSpeed);
        if (!IsRotating)
        {
            StopRotationAnim();
            mRotationProgress = 1f;
        }
    }

    public void Move()
    {
        IsMoving = true;
        Animator.SetFloat(sSpeedHash, MoveSpeed);
    }

    public void UpdateMovement()
    {
        if (!IsMoving) return;

        Vector3 target = CurrentTargetPoint;
        transform.position = Vector3.MoveTowards(transform.position, target, MoveSpeed * Time.deltaTime);

        if ((transform.position - target).sqrMagnitude <= ArrivalDistance * ArrivalDistance)
        {
            Stop();
        }
    }

    public void Stop()
    {
        IsMoving = false;
        Animator.SetFloat(sSpeedHash, 0f);
    }

    public override void DoReset()
    {
        base.DoReset();
        mCurrentPointIndex = -1;
        mRotationProgress = 1f;
        IsMoving = false;
    }
}
