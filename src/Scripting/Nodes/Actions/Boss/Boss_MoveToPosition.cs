/*
 * Moves the boss along a spline path to a target point, or ends at once if it is already close
 * enough. The boss controller is found once at init among the path follower's parents. On a real
 * move the boss turns either toward the target's side or to its default look, and then enters the
 * Flying state.
 */
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    public class Boss_MoveToPosition : SplinePathFollowerMoveToPositionAction
    {
        private static readonly float sFlyThreshold = .5f;
        private static readonly float sRotateThreshold = 2f;
        private static readonly float sIsGroundThreshold = 5f;

        private BossController mBoss;

        public BBParameter<bool> AnticipateRotation;

				protected override string OnInit()
				{
					mBoss = agent.PathFollowerAgent.GetComponentInParentWithAssert<BossController>();
	        return base.OnInit();
				}
				
        protected override void OnExecute()
        {
            float distanceToTarget = mBoss.EnemyMain.transform.position.SquareDistance(TargetPosition.value);

            // A SquareDistance value of 0.3 is not above 0.5, so the action ends without starting
            // the path, changing state or touching the look direction.
            if (distanceToTarget > sFlyThreshold)
            {
                base.OnExecute();

                if (ShouldAnticipateRotation(distanceToTarget))
                {
                    Vector3 localTargetPosition = mBoss.transform.InverseTransformPoint(TargetPosition.value);
                    float sideValue = mBoss.GetSideValueAtPoint(localTargetPosition);

                    
                    // A positive side value gives a leftward look, for example 1 gives (-1, 0, 0),
                    // and a negative one gives a rightward look.
                    Vector3 lookDirection = Vector3.right * -sideValue;

                    float angleTarget = Vector3.Angle(lookDirection, mBoss.EnemyMain.transform.forward);
                    // Example: a 90 degree gap and a path duration of 2 pass a rate of 45, so the
                    // turn lasts as long as the flight.
                    mBoss.LookAt.SetDirection(Vector3.right * -sideValue, angleTarget/*angle turned during the time*/ / agent.PathFollowerAgent.GetDuration());
                }
                else
                {
                    mBoss.LookAt.SetDefault();
                }

                mBoss.SetState(BossController.States.Flying);
            }
            else
            {
                EndAction();
            }
        }

        /// <summary>
        /// All three must hold: the option is on, the SquareDistance value is above 2, and the
        /// target's height is less than 5 from the ground reference's height.
        /// </summary>
        private bool ShouldAnticipateRotation(float distanceToTarget)
        {
            return AnticipateRotation.value &&
                   distanceToTarget > sRotateThreshold &&
                   Mathf.Abs(TargetPosition.value.y - mBoss.GroundReference.position.y) < sIsGroundThreshold;
        }
    }
}
