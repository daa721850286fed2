/*
 * Turns the agent about one of its own local axes until its forward faces a target object or point
 * within the plane perpendicular to that axis. The axis is captured once per execution. Each
 * frame, Rotate projects both positions onto that plane, slerps toward the resulting direction,
 * and can realign a body to the surface. The task ends once the angle is within angleDifference
 * unless repeat is set, and fails if the agent is gone.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Rotate Around Axis")]
    [Category("Movement")]
    public class RotateAroundAxis : ActionTask<Transform>
    {
        public enum ObjectAxis
        {
            Up,
            Right,
            Forward
        };

        public bool repeat;
        public bool orientateWithSurface;

        [HideInInspector] public BBParameter<GameObject> target;
        [HideInInspector] public BBParameter<Transform> objectBody;

        [HideInInspector] public BBParameter<bool> useObject = true;
        [HideInInspector] public BBParameter<Vector3> targetPosition = Vector3.zero;
        
        [Tooltip("The axis (relative to the object) that the object will be rotating around")]
        public BBParameter<ObjectAxis> objectAxis = RotateAroundAxis.ObjectAxis.Up;
        public BBParameter<float> speed = 10.0f;
        [SliderField(1, 180)]
        public BBParameter<float> angleDifference = 5.0f;

        /// <summary>
        /// This axis snapshot is taken in OnExecute, and later frames keep using it even if the
        /// agent tilts.
        /// </summary>
        private Vector3 mAxis = Vector3.zero;
        private Vector3 mNewDirection = Vector3.zero;

        //This is called once each time the task is enabled.
        //Call EndAction() to mark the action as finished, either in success or failure.
        //EndAction can be called from anywhere.
        protected override void OnExecute()
        {
            switch (objectAxis.value)
            {
                case ObjectAxis.Up:
                    mAxis = agent.up;
                    break;
                case ObjectAxis.Right:
                    mAxis = agent.right;
                    break;
                case ObjectAxis.Forward:
                    mAxis = agent.forward;
                    break;
            }

            Rotate();
        }

        //Called once per frame while the action is active.
        protected override void OnUpdate()
        {
            Rotate();
        }

        private void Rotate()
        {
            if (agent)
            {
                mNewDirection = RotationAroundAxis(
                        agent.position,
                        useObject.value == false ? targetPosition.value : target.value.transform.position,
                        mAxis
                    );

                float angle = Vector3.Angle(mNewDirection, agent.forward);

                // A zero direction means the target lies on the axis line through the agent.
                // Vector3.Angle then reports 0, so LookRotation is skipped and the task ends as if
                // aligned, unless repeat is set.
                if (angle > angleDifference.value && (mNewDirection != Vector3.zero))
                {
                    var newRotation = Quaternion.LookRotation(mNewDirection);

                    // Slerps by speed times deltaTime. For example, speed 10 at 60 fps covers
                    // about a sixth of the remaining turn per frame, so the rotation eases in. A
                    // factor of 1 or more snaps straight to the target.
                    agent.rotation = Quaternion.Slerp(agent.rotation, newRotation, speed.value * Time.deltaTime);

                    if (orientateWithSurface && objectBody != null && objectBody.value != null)
                    {
                        objectBody.value.rotation = MoveMath.GetRotationAlignedToSurface(objectBody.value);
                    }
                }
                else if (repeat == false)
                {
                    EndAction();
                }
            }
            else
            {
                EndAction(false);
            }
        }

        private Vector3 RotationAroundAxis(Vector3 dirA, Vector3 dirB, Vector3 axis)
        {
            // Find the projection of each vector onto the plane
            dirA -= Vector3.Project(dirA, axis);
            // Removing each point's component along the axis projects it onto the plane through
            // the origin perpendicular to the axis. For example, with axis up, agent (0,5,0) and
            // target (3,0,4), this returns (3,0,4).
            dirB -= Vector3.Project(dirB, axis);

            // Returns a vector from one vector to the other one
            return dirB - dirA;
        }
    }
}
