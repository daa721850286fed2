/*
 * Holds shared rotation helpers for spiders, which turn in the level plane so that their up axis
 * points at a target while their forward stays on +z. StartRotationTo records the start and target
 * rotations and resets progress. RotateToTarget advances progress by speed * deltaTime, slerps
 * from the recorded start and feeds the turn angle to the Animator. StartRotationAnim and
 * StopRotationAnim switch the turn animation layer on and off.
 */
using UnityEngine;

public class SpiderController : EnemyController
{
    protected Quaternion mTargetRotation;
    protected float mRotationProgress;
    protected Quaternion mInitRotation;
    protected static readonly int sTurnLayer = 1;
    protected static readonly int sTurnAngleHash = Animator.StringToHash("TurnAngle");
    protected static readonly int sTurnHash = Animator.StringToHash("Turn");
    protected static readonly int sSpeedHash = Animator.StringToHash("Speed");

    public void RotateToTarget(float rotationSpeed)
    {
        // Clamped at 1; a speed of 2 finishes the turn in half a second.
        mRotationProgress = Mathf.Min((mRotationProgress + rotationSpeed*Time.deltaTime), 1f);
        transform.rotation = Quaternion.Slerp(mInitRotation, mTargetRotation, mRotationProgress);
        // Signed shortest difference in z angle; from 350 to 10 degrees gives 20.
        var animDiff = Mathf.DeltaAngle(mInitRotation.eulerAngles.z, mTargetRotation.eulerAngles.z);
        Animator.SetFloat(sTurnAngleHash, animDiff * rotationSpeed);
    }

    public virtual void RotateToTarget(float rotationSpeed, Vector3 to)
    {
        // Replaces only the target, keeping mInitRotation and progress, so the slerp keeps running
        // from the original start toward a moving target.
        mTargetRotation = Quaternion.LookRotation(Vector3.forward, to-transform.position);
        RotateToTarget(rotationSpeed);
    }

    protected void StartRotationTo(Vector3 to)
    {
        // Forward on +z with up toward the target turns the spider's up axis to face the point in
        // the XY plane.
        mTargetRotation = Quaternion.LookRotation(Vector3.forward, to - transform.position);
        mInitRotation = transform.rotation;
        mRotationProgress = 0;
    }

    public void StartRotationAnim(float boost = 1f)
    {
        var animDiff = Mathf.DeltaAngle(mInitRotation.eulerAngles.z, mTargetRotation.eulerAngles.z);
        Animator.SetFloat(sTurnAngleHash, animDiff * boost);
        Animator.SetTrigger(sTurnHash);
        Animator.SetLayerWeight(sTurnLayer, 1f);
        Animator.Play(sTurnHash, sTurnLayer);
    }

    protected void StopRotationAnim()
    {
        // Resetting progress makes IsRotating report true again in subclasses.
        mRotationProgress = 0f;
        Animator.SetLayerWeight(sTurnLayer, 0f);
        Animator.SetFloat(sTurnAngleHash, 0f);
    }

    public void LookAtPosition(Vector3 position)
    {
        var rot = Quaternion.LookRotation(Vector3.forward, position - transform.position);
        transform.rotation = rot;
    }
}
