/*
 * Points the overworld camera at a target transform, either at once or with a tween. It can keep
 * the node running for the tween's total duration. The camera is cached at init, OnExecute either
 * sets the remaining time or ends, and OnUpdate counts that time down.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Overworld Camera Look At")]
    [Category("Scriptos/Camera")]
    public class OverworldCamLookAt : ActionTask
    {
        public BBParameter<Transform> Target;
        public BBParameter<bool> WaitActionFinish;
        public BBParameter<bool> IgnoreBoundaries;
        public BBParameter<TweenParams> Parameters;
        /// <summary>
        /// Taken from the current player camera at init with an as cast, so it is null when that
        /// camera is not an OverworldCamera.
        /// </summary>
        private OverworldCamera mCam;

        private float mRemainingTime;

        protected override string info
        {
            get
            {
                return "Cam Look At " + Target;
            }
        }

        protected override string OnInit()
        {
            base.OnInit();
            mCam = CameraManager.Instance.CurrentPlayerCamera as OverworldCamera;
            return null;
        }

        protected override void OnExecute()
        {
            TweenParams parameters = Parameters.value;
            // Instant branch: a TotalDuration of 1.5 still holds the node for 1.5 of countdown
            // time, because WaitActionFinish is not checked here.
            if (parameters.Duration == 0)
            {
                mCam.LookAt(Target.value, true, IgnoreBoundaries.value);
                if (Parameters.value.TotalDuration > 0)
                {
                    mRemainingTime = Parameters.value.TotalDuration;
                }
                else
                {
                    EndAction();
                }
            }
            else
            {
                // Tweened branch: without WaitActionFinish the node ends right after starting the
                // look. With it, OnUpdate runs until TotalDuration has counted down.
                mCam.LookAt(Target.value, Parameters.value, IgnoreBoundaries.value);
                if (!WaitActionFinish.value) EndAction();
                else
                {
                    mRemainingTime = Parameters.value.TotalDuration;
                }
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // The action ends once MoveMath.CountdownToZero returns true for the remaining time.
            if (MoveMath.CountdownToZero(ref mRemainingTime))
            {
                EndAction();
            }
        }
    }
}
