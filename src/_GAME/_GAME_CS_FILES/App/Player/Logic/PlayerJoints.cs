/*
 * Adds procedural lean and look-at rotation to the character's head, chest and neck joints each
 * late update. Lean is kept as pitch and roll percents in -1..1. There is a target, set from
 * outside or, for roll, from the yaw difference PlayerRotate reports. There is a current value
 * that PitchLerp and RollLerp move towards it, and a conversion to degrees that is composed onto
 * each joint present. A look-at euler offset can then be composed onto the head. Dev flags can
 * block parts of this, and experiment mode replaces it all with test rotations on one joint.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerJoints
{
    [Serializable]
    public class DevInspect
    {
        /// <summary>
        /// These two block SetPitchPercent and SetRollPercent, including the roll target computed
        /// internally each frame.
        /// </summary>
        public bool IsExternalRollSetDisabled;
        public bool IsExternalPitchSetDisabled;

        /// <summary>
        /// Stops everything in MyLateUpdate after the experiment check; IsUpdateTargetsDisabled
        /// stops only the automatic roll target.
        /// </summary>
        public bool IsUpdateAllDisabled;
        public bool IsUpdateTargetsDisabled;

        [Space(5)]
        public bool IsDevLookatEnabled;
        public Transform DevLookatTransform;
    }

    [Serializable]
    public class Experiments
    {
        public enum JointModes
        {
            simple1,
            simple2,
            simple3,
            simple4,
        }
        /// <summary>
        /// When set, MyLateUpdate runs only the chosen mode on LeanJoint and skips lean and
        /// look-at.
        /// </summary>
        [SerializeField]
        public bool IsExperimentingEnabled;

        [SerializeField]
        public JointModes Mode;

        [SerializeField]
        public Transform LeanJoint;

        [SerializeField]
        public Transform RootJoint;

        [SerializeField]
        public Vector3 LeanTargetLocalRotationDeg;
    }

    [SerializeField]
    public DevInspect Inspect;

    [Header("Experiments")]
    [SerializeField]
    public Experiments Exp;

    /// <summary>
    /// Gates the lean pass; switching it from off to on through SetJointUpdateEnabled zeroes all
    /// lean percents.
    /// </summary>
    [NonSerialized]
    public bool IsJointUpdateEnabled;



    [Header("Game - Leaning")]
    [SerializeField]
    public MoveLerp PitchLerp;
    [SerializeField]
    public MoveLerp RollLerp;

    [SerializeField]
    public Transform KamLeanJointChest;
    [SerializeField]
    public Transform KamLeanJointHead;
    [SerializeField]
    public Transform BatLeanJointNeck;

    /// <summary>
    /// Degree limits for percents -1 and 1. By default pitch spans -14 to 20 and roll -30 to 30, so
    /// the two sides of pitch differ.
    /// </summary>
    [Space(10)]
    [SerializeField]
    public float PitchMinDeg = -14f;
    [SerializeField]
    public float PitchMaxDeg = 20f;

    [SerializeField]
    public float RollMinDeg = -30f;
    [SerializeField]
    public float RollMaxDeg = 30f;

    /// <summary>
    /// The setters write the targets; the current values trail them through the MoveLerps.
    /// </summary>
    [Space(10)]
    [SerializeField, Range(-1, 1)]
    public float PitchPercentTarget;
    [SerializeField, Range(-1, 1)]
    public float PitchPercentCurrent;

    [Space(10)]
    [SerializeField, Range(-1, 1)]
    public float RollPercentTarget;
    [SerializeField, Range(-1, 1)]
    public float RollPercentCurrent;

    [NonSerialized]
    public bool IsLookAtUpdateEnabled;

    [NonSerialized]
    private PlayerRotate rotate;

    [Header("Game - LookAt")]
    [SerializeField]
    public Vector3 DefaultLookAtPitchMaxDeg = Vector3.zero;
    [SerializeField]
    public Vector3 DefaultLookAtPitchMinDeg = Vector3.zero;

    private Vector3 mLookAtMin = Vector3.zero;
    private Vector3 mLookAtMax = Vector3.zero;

    /// <summary>
    /// Set through UpdateLookAtRotation and composed onto the head each late update while
    /// IsLookAtUpdateEnabled is true.
    /// </summary>
    private Vector3 mCurrentLookAtRotation = Vector3.zero;

    [NonSerialized]
    private PlayerLogic mPlayerLogic;

    public MoveLerp GetBodyRollLerp()
    {
        return RollLerp;
    }

    public void UpdateLookAtRotation(Vector3 eulers) 
    {
        mCurrentLookAtRotation = eulers;
    }


    public void SetJointUpdateEnabled(bool onOff) {
        // Only the off-to-on switch resets, so re-enabling starts from a neutral lean instead of a
        // stale one.
        if (!IsJointUpdateEnabled)
        {
            if (onOff)
            {
                resetRotations();
            }
        }
        

        IsJointUpdateEnabled = onOff;
    }

    public void SetLookAtUpdateEnabled(bool onOff) 
    {
        IsLookAtUpdateEnabled = onOff;

        if (onOff == false)
            SetLookAtMinMax(DefaultLookAtPitchMinDeg, DefaultLookAtPitchMaxDeg);
    }

    public void SetLookAtMinMax(Vector3 min, Vector3 max) 
    {
        // Each axis is clamped into the default range; with default x limits of -20 and 20, a
        // min.x of -30 becomes -20.
        mLookAtMin.x = Mathf.Clamp(min.x, DefaultLookAtPitchMinDeg.x, DefaultLookAtPitchMaxDeg.x);
        mLookAtMin.y = Mathf.Clamp(min.y, DefaultLookAtPitchMinDeg.y, DefaultLookAtPitchMaxDeg.y);
        mLookAtMin.z = Mathf.Clamp(min.z, DefaultLookAtPitchMinDeg.z, DefaultLookAtPitchMaxDeg.z);

        mLookAtMax.x = Mathf.Clamp(max.x, DefaultLookAtPitchMinDeg.x, DefaultLookAtPitchMaxDeg.x);
        mLookAtMax.y = Mathf.Clamp(max.y, DefaultLookAtPitchMinDeg.y, DefaultLookAtPitchMaxDeg.y);
        mLookAtMax.z = Mathf.Clamp(max.z, DefaultLookAtPitchMinDeg.z, DefaultLookAtPitchMaxDeg.z);
    }

    public void SetPitchPercent(float percent) 
    {
        if (Inspect.IsExternalPitchSetDisabled) return;
        PitchPercentTarget = percent;
    }

    public void SetRollPercent(float percent)
    {
        if (Inspect.IsExternalRollSetDisabled) return;
        RollPercentTarget = percent;
    }

    
    private float getAngleDegFromPercent(float percent, float minDeg, float maxDeg)
    {
        // Positive percents map over 0..1 to 0..maxDeg, negative ones over -1..0 to minDeg..0, so
        // each side reaches its own limit.
        if (percent >= 0f) 
        {
            return MoveMath.MapClamped(percent, 0, 1, 0, maxDeg);
        }
        else
        {
            return MoveMath.MapClamped(percent, -1, 0, minDeg, 0);
        }
    }

    private void moveLeanCurrentTowardsTarget()
    {
        PitchPercentCurrent = PitchLerp.Towards(PitchPercentCurrent, PitchPercentTarget, 1);
        RollPercentCurrent  = RollLerp.Towards(RollPercentCurrent,  RollPercentTarget, 1);
    }

    private void resetRotations() 
    {
        PitchPercentCurrent  = 0;
        PitchPercentTarget   = 0;
        RollPercentCurrent   = 0;
        RollPercentTarget    = 0;
    }

    private void writeJointRotationFromLeanCurrent()
    {
        var roll  = getAngleDegFromPercent(RollPercentCurrent, RollMinDeg, RollMaxDeg);
        var pitch = getAngleDegFromPercent(PitchPercentCurrent, PitchMinDeg, PitchMaxDeg);

        // Roll goes on the joint's Y axis and pitch on Z; multiplying on the right applies the
        // lean in the joint's local space, on top of its current rotation.
        var eulerFromLeanCurrent = new Vector3(0f, roll, pitch);

        if (KamLeanJointHead)
        {
            KamLeanJointHead.rotation = KamLeanJointHead.rotation * Quaternion.Euler(eulerFromLeanCurrent);
        }

        if (KamLeanJointChest)
        {
            KamLeanJointChest.rotation = KamLeanJointChest.rotation * Quaternion.Euler(eulerFromLeanCurrent);
        }

        if (BatLeanJointNeck)
        {
            BatLeanJointNeck.rotation = BatLeanJointNeck.rotation * Quaternion.Euler(eulerFromLeanCurrent);
        }
    }

    #region MonobehaviourLifecycle
    public void MyStart(PlayerLogic logic)
    {
        mPlayerLogic = logic;

        rotate = logic.Rotate;

        // Needs logic.Rotate, which calculateNewRollTarget reads each frame.
        SetJointUpdateEnabled(true);
    }

    public void MyLateUpdate()
    {
        if (Exp.IsExperimentingEnabled)
        {
            experimentsLateUpdate();
            return;
        }

        if (Inspect.IsUpdateAllDisabled) return;

        if (IsJointUpdateEnabled)
        {
            if (!Inspect.IsUpdateTargetsDisabled)
                calculateNewLeanTarget();

            moveLeanCurrentTowardsTarget();
            
            writeJointRotationFromLeanCurrent();
        }

        // The dev look-at overwrites the head rotation, discarding the lean just written to it;
        // the look-at offset is composed after it.
        if (Inspect.IsDevLookatEnabled && Inspect.DevLookatTransform)
        {
            var dir  = Inspect.DevLookatTransform.position - KamLeanJointHead.position;
            var look = Quaternion.LookRotation(dir, Vector3.up);

            KamLeanJointHead.rotation = look;
        }

        if (IsLookAtUpdateEnabled && KamLeanJointHead) 
        {
            KamLeanJointHead.rotation = KamLeanJointHead.rotation * Quaternion.Euler(mCurrentLookAtRotation);
        }
    }
    #endregion

    #region Particular Behaviour

    private void calculateNewLeanTarget()
    {
        // Only roll is computed here; the pitch target changes only through SetPitchPercent.
        calculateNewRollTarget();
    }

    private void calculateNewRollTarget() 
    {
        var yawDelta = rotate.GetYawDeltaTargetCurrentAngle();
        var yawDeltaClamped = Mathf.Abs(yawDelta);
        // Yaw deltas are mapped from 5..45 degrees onto 0..1 and given the opposite sign, so a
        // delta of 45 ends as -1.
        var magnitude = MoveMath.MapClamped(yawDeltaClamped, 5, 45, 0, 1) * -Mathf.Sign(yawDelta);
        
        // Goes through SetRollPercent, so IsExternalRollSetDisabled blocks this too.
        SetRollPercent(magnitude);
    }
    #endregion

    #region Experiments

    private void experimentsLateUpdate()
    {
        // No target
        if (Exp.LeanJoint == null) return;

        switch (Exp.Mode)
        {
            case Experiments.JointModes.simple1:
                simpleRotation1();
                break;
            case Experiments.JointModes.simple2:
                simpleRotation2();
                break;
            case Experiments.JointModes.simple3:
                simpleRotation3();
                break;
            case Experiments.JointModes.simple4:
                simpleRotation4();
                break;
        }
    }

    private string quatString(Quaternion q)
    {
        return q.ToString() + " | " + q.eulerAngles.ToString();
    }

    private void logFromTo(Quaternion newRotation)
    {
    }


    private void simpleRotation1()
    {
        // Multiplying on the left rotates about world axes, unlike the local-space lean above.
        var newRotation = Quaternion.Euler(Exp.LeanTargetLocalRotationDeg) * Exp.LeanJoint.rotation;
        
        Exp.LeanJoint.rotation = newRotation;
    }

    private void simpleRotation2()
    {

        Quaternion newRotation;
        {
            // Each of the three steps reads the rotation left by the one before, so their order
            // changes the result.
            var y = Exp.LeanJoint.rotation.eulerAngles.x;
            newRotation = Quaternion.AngleAxis(-y, Exp.LeanJoint.up) * Exp.LeanJoint.rotation;
        }
        Exp.LeanJoint.rotation = newRotation;
        
        {
            var z = Exp.LeanJoint.rotation.eulerAngles.y;
            newRotation = Quaternion.AngleAxis(z - mPlayerLogic.transform.rotation.eulerAngles.y + 90, Exp.LeanJoint.right) * Exp.LeanJoint.rotation;
        }
        Exp.LeanJoint.rotation = newRotation;

        {
            var y = Exp.LeanJoint.rotation.eulerAngles.z;
            newRotation = Quaternion.AngleAxis(-y - 90, Exp.LeanJoint.forward) * Exp.LeanJoint.rotation;
        }

        Exp.LeanJoint.rotation = newRotation;


    }

    private void simpleRotation3()
    {
        // Modes 3 and 4 each spin the joint about one of its own axes by one component of
        // LeanTargetLocalRotationDeg: x about up here, y about right in mode 4.
        var newRotation = Quaternion.AngleAxis(Exp.LeanTargetLocalRotationDeg.x, Exp.LeanJoint.up) * Exp.LeanJoint.rotation;

        Exp.LeanJoint.rotation = newRotation;
        
    }

    private void simpleRotation4()
    {
        var newRotation = Quaternion.AngleAxis(Exp.LeanTargetLocalRotationDeg.y, Exp.LeanJoint.right) * Exp.LeanJoint.rotation;

        Exp.LeanJoint.rotation = newRotation;

    }

    #endregion
}
