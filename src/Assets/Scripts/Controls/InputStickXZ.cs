/*
 * Turns a Rewired player's axes 0 and 1 into a camera-relative XZ movement vector and emulated
 * d-pad presses. MyStart must run first; it stores the player transform and resets the angle
 * record, the stick history and the dynamic clamping. Each MyUpdate then reads and clamps the
 * axes, inverts them, applies the deadzone and feeds the stick history. It reshapes the axes
 * according to the current InputStickState and converts the result to world space through the
 * camera. Faked input skips the reshaping and camera steps and uses a stored vector instead. The
 * d-pad states come from the signs of the final vector.
 */
using UnityEngine;

[System.Serializable]
public class InputStickXZ
{
    [Header("2D Settings")]
    public L2DSettings L2D;

    public DPadEmulation DPad;

    /// <summary>
    /// Inversion is applied before the deadzone and every later step.
    /// </summary>
    public bool InvertHorizontal { get; set; }
    public bool InvertVertical { get; set; }

    /// <summary>
    /// The final world-space XZ result. It is left unchanged while movement is disabled and no
    /// faked input is set, so the helpers below read the last value.
    /// </summary>
    public Vector3 InputVectorXZCameraAdjusted;
    [System.NonSerialized]
    public Vector3 InputRewiredAxis2D; //Only x and z fields are used. Stores the normalised 2D direction.
    [System.NonSerialized]
    public Vector3 InputVectorXZ; //Only x and z fields are used. Stores the normalised 2D direction. Deadzone applied.

    /// <summary>
    /// Written only by AdjustFor2DControls, which runs in Input2D mode.
    /// </summary>
    public StickAngleSigned LastStickAngleSigned;

    public StickHistory StickHistory;

    public DynamicStickClamping DynamicStickClamping;

    // Private Variables
    private const float mRemapAxisMax = 0.9f;

    private Transform mPlayerTransform;

    /// <summary>
    /// Stick lengths up to this value give zero movement after the remap in ApplyDeadzoneToAxis2D.
    /// </summary>
    public float MovementDeadzone = 0.2f;
    private bool mIsFakedInputEnabled = false;
    private Vector3 mFakedVectorXZCameraAdjusted = new Vector3();

    public enum InputStickState
    {
        Default = 0,
        Input2D = 1,        // Angle is clamped 45 degrees, if stick points straight up it won't be affected by rolling
        HorizontalVerticaDeadzone = 2, // Adds on top of the move deadzone
        Clamp8WayDirectional = 3, // Forces input to only 8 directions
        Dynamic8WayClamping = 4, // Clamps to 8 directions but varies the cone area
    }

    private InputStickState mStickState = InputStickState.Default;

    public bool IsFakeInput
    {
        get { return mIsFakedInputEnabled; }
    }

    public void SetStickState(InputStickState stickState)
    {
        mStickState = stickState;
    }

    public InputStickState GetStickState()
    {
        return mStickState;
    }

    public bool IsStickDirectionUp()
    {
        // With a 0.5 threshold, a diagonal vector (z near 0.707) also counts as up.
        return InputVectorXZCameraAdjusted.z > 0.50f;
    }

    public bool IsStickDirectionDown()
    {
        return InputVectorXZCameraAdjusted.z < -0.50f;
    }

    public bool IsLeftOrRightPressed()
    {
        // This is an exact nonzero test on a world-space x, which depends on the camera's yaw, so
        // a purely forward stick under a rotated camera can also return true.
        return (InputVectorXZCameraAdjusted.x != 0.0f);
    }

    public void SetFakedInput(bool isEnabled, Vector3 fakedVectorXZWorldSpace)
    {
        mIsFakedInputEnabled = isEnabled;
        // Stored as given, with no camera conversion, and used in place of the stick for as long
        // as faking is enabled.
        mFakedVectorXZCameraAdjusted = fakedVectorXZWorldSpace;
        InputVectorXZCameraAdjusted = mFakedVectorXZCameraAdjusted;
    }

    private Vector2 ApplyDeadzoneToAxis2D(Vector2 axis2D)
    {
        // Direction is kept and only the length is passed through MoveMath.MapClamped, with
        // MovementDeadzone to mRemapAxisMax as the input range and 0 to 1 as the output range. A
        // near-zero axis normalizes to zero.
        float remappedStickMagnitude = MoveMath.MapClamped(axis2D.magnitude, MovementDeadzone, mRemapAxisMax, 0.0f, 1.0f);
        axis2D = axis2D.normalized * remappedStickMagnitude;
        return axis2D;
    }

    private Vector2 ApplyInvert(Vector2 axis2D)
    {
        if (InvertHorizontal)
            axis2D.x = axis2D.x * -1.0f;
        if (InvertVertical)
            axis2D.y = axis2D.y * -1.0f;
        return axis2D;
    }

    public Vector3 ConvertAxis2DToCameraAlignedMovementVector(Vector2 direction)
    {
        // Falls back to the main camera when there is no CameraManager.
        Transform cameraTransform = CameraManager.Instance ? CameraManager.Instance.transform : Camera.main.transform;
        
        Vector3 movementVector = Vector3.zero;

        // With no camera transform the result is the zero vector.
        if (cameraTransform != null)
        {
            if (mPlayerTransform != null)
            {
                var cameraRight = Vector3.Scale(cameraTransform.right, new Vector3(1, 0, 1)).normalized;
                // Example: with an upright player (up is 0,1,0) and camera right at (1,0,0), the
                // cross product gives (0,0,1), which is world forward. Only the right axis is
                // flattened onto XZ, so a tilted player up can give this forward a vertical part.
                var cameraForward = Vector3.Cross(cameraTransform.right, mPlayerTransform.up).normalized;   // Player's up is the world's forward when upside down

                movementVector = (direction.y * cameraForward) + (direction.x * cameraRight);
            }
            else
            {
                // Both camera axes are flattened onto XZ; a camera looking straight down flattens
                // forward to zero, so the stick's y then adds nothing.
                var camForward = Vector3.Scale(cameraTransform.forward, new Vector3(1, 0, 1)).normalized;
                var camRight = Vector3.Scale(cameraTransform.right, new Vector3(1, 0, 1)).normalized;

                movementVector = (direction.y * camForward) + (direction.x * camRight);
            }
        }

        return movementVector;
    }

    public Vector2 AdjustFor2DControlsHelper(Vector2 axis2D, ref StickAngleSigned refStickAngleSigned)
    {

        // The default 0.1 * 0.1 threshold means sticks shorter than 0.1 skip the up and down
        // snapping and leave AngleDeg at its last value.
        bool isPastTripWire = axis2D.sqrMagnitude >= L2D.StickDeadzoneSqrBeforeConsideringUpOrDown;
        // 0 for straight up and ±180 for straight down, so the absolute value measures the angle
        // away from up.
        float stickAngle = Vector2.SignedAngle(axis2D, Vector2.up);
        float stickAngleAbs = Mathf.Abs(stickAngle);

        // Everything within this one-if block is about updating the LastStickAngleSigned record + flag it for later processing
        if (isPastTripWire)
        {
            // Both angle and flag up in one go
            refStickAngleSigned.AngleDeg = stickAngle;
            refStickAngleSigned.isUpToDate = true;
        }
        else
        {
            // Flag it down only
            refStickAngleSigned.isUpToDate = false;
        }

        // Example with the default 45 and 135 boundaries: the stick (0.3, 0.5) is about 31 degrees
        // from up, so it snaps to (0, 1).
        if (isPastTripWire && stickAngleAbs < L2D.StickAngleBoundaryUpToHorizontal)
        {
            axis2D.x = 0.0f;
            axis2D.y = 1.0f;
        }
        else if (isPastTripWire && stickAngleAbs > L2D.StickAngleBoundaryHorizontalToDown)
        {
            axis2D.x = 0.0f;
            axis2D.y = -1.0f;
        }
        else
        {
            // Horizontal case: x becomes the stick's full length with x's sign and is then
            // remapped, and y is left as it was. For example, the stick (0.8, 0.2) is about 76
            // degrees from up, so x becomes about 0.825 before remapping.
            axis2D.x = axis2D.magnitude * Mathf.Sign(axis2D.x);
            axis2D.x = MoveMath.MapClampedSignAware(axis2D.x, L2DSettings.AdjustFor2DMinStickX, L2DSettings.AdjustFor2DMaxStickX, 0.0f, 1.0f);
        }

        return axis2D;
    }

    public Vector2 AdjustFor2DControls(Vector2 axis2D)
    {
        return AdjustFor2DControlsHelper(axis2D, ref LastStickAngleSigned);
    }

    public Vector2 AdjustForHorizontalVerticaDeadzone(Vector2 direction)
    {
        // X is tested first, so at (0.96, 0.97) y is zeroed. Both parts are kept when neither
        // passes 0.95.
        if (Mathf.Abs(direction.x) > L3DHorizontalVerticalDeadzoneSettings.AxisThreshold)
        {
            direction.y = 0.0f;
        }
        else
        {
            if (Mathf.Abs(direction.y) > L3DHorizontalVerticalDeadzoneSettings.AxisThreshold)
            {
                direction.x = 0.0f;
            }
        }
        return direction;
    }

    public class L3DHorizontalVerticalDeadzoneSettings
    {
        public const float AxisThreshold = 0.95f;
    }

    public class L3DClamp8WayDirectionalSettings
    {
        /// <summary>
        /// Each diagonal component is about 1/√2, so every direction below has unit length.
        /// </summary>
        private const float mDiagonalMax = 0.70710677f;

        public static readonly Vector2 Up = new Vector2(0.0f, 1.0f);
        public static readonly Vector2 UpRight = new Vector2(mDiagonalMax, mDiagonalMax);
        public static readonly Vector2 Right = new Vector2(1.0f, 0.0f);
        public static readonly Vector2 DownRight = new Vector2(mDiagonalMax, -mDiagonalMax);
        public static readonly Vector2 Down = new Vector2(0.0f, -1.0f);
        public static readonly Vector2 DownLeft = new Vector2(-mDiagonalMax, -mDiagonalMax);
        public static readonly Vector2 Left = new Vector2(-1.0f, 0.0f);
        public static readonly Vector2 UpLeft = new Vector2(-mDiagonalMax, mDiagonalMax);

        /// <summary>
        /// Ordered counter-clockwise from Right in 45 degree steps, so index k lies at k * 45
        /// degrees; AdjustFor8WayDirectional depends on this order.
        /// </summary>
        public static readonly Vector2[] Directions = new Vector2[]
        {
            InputStickXZ.L3DClamp8WayDirectionalSettings.Right,
            InputStickXZ.L3DClamp8WayDirectionalSettings.UpRight,
            InputStickXZ.L3DClamp8WayDirectionalSettings.Up,
            InputStickXZ.L3DClamp8WayDirectionalSettings.UpLeft,
            InputStickXZ.L3DClamp8WayDirectionalSettings.Left,
            InputStickXZ.L3DClamp8WayDirectionalSettings.DownLeft,
            InputStickXZ.L3DClamp8WayDirectionalSettings.Down,
            InputStickXZ.L3DClamp8WayDirectionalSettings.DownRight,
        };
    }

    public Vector2 AdjustFor8WayDirectional(Vector2 direction)
    {
        Vector2 clamped = Vector2.zero;
        if (direction.IsNotZero())
        {
            float angle = Mathf.Atan2(direction.y, direction.x);
            // Adding 8 keeps the rounded value positive, so % 8 lands in 0 to 7. Example: for (-1,
            // -0.1), Atan2 is about -3.04, giving 8 * -3.04 / 2π + 8 ≈ 4.13, which rounds to index
            // 4, Left.
            int index = Mathf.RoundToInt(8.0f * angle / (2.0f * Mathf.PI) + 8.0f) % 8;
            // Projection keeps only the part of the stick along the chosen direction: for (1, 0.3)
            // the index is 0, so the result is (1, 0).
            clamped = Vector3.Project(direction, L3DClamp8WayDirectionalSettings.Directions[index]);
        }
        return clamped;
    }

    private Vector2 GetRewiredAxis2D(Rewired.Player rewiredPlayer, int horizontal, int vertical)
    {
        Vector2 axis2D = rewiredPlayer.GetAxis2D(horizontal, vertical);
        // Only vectors longer than 1 are normalized; (1, 1) becomes about (0.707, 0.707).
        if (axis2D.magnitude > 1.0f)
        {
            axis2D.Normalize();
        }
        return axis2D;
    }

    /// <summary>
    /// Must run before MyUpdate.
    /// </summary>
    public void MyStart(Transform playerTransform)
    {
        mPlayerTransform = playerTransform;
        LastStickAngleSigned.AngleDeg = 0.0f;
        LastStickAngleSigned.isUpToDate = false;
        StickHistory.MyStart();
        DynamicStickClamping.MyStart(mPlayerTransform);
    }

    public void MyUpdate(Rewired.Player rewiredPlayer, bool isMovementEnabled)
    {
        InputRewiredAxis2D = GetRewiredAxis2D(rewiredPlayer, 0, 1);
        InputRewiredAxis2D = ApplyInvert(InputRewiredAxis2D);

        // Calculate movement vector if player can move or if the input is faked
        if (isMovementEnabled || IsFakeInput)
        {
            Vector2 axis2D = InputRewiredAxis2D;
            // InputVectorXZ takes the axis before the deadzone step.
            InputVectorXZ.x = axis2D.x;
            InputVectorXZ.y = 0.0f;
            InputVectorXZ.z = axis2D.y;

            axis2D = ApplyDeadzoneToAxis2D(axis2D);

            // Frames with zero deltaTime, such as a zero time scale, add nothing to the history.
            if (Time.deltaTime > 0.0f)
            {
                StickHistory.AddToHistory(axis2D);
                StickHistory.UpdateHistoryStats();
            }

            // Faked input skips both the mode adjustment and the camera conversion.
            if (!IsFakeInput)
            {
                // Apply adjustments for different options here; otherwise rely on the input values from Rewired plugin itself.
                switch (mStickState)
                {
                    case InputStickState.Default:
                        break;

                    case InputStickState.Input2D:
                        axis2D = AdjustFor2DControls(axis2D);
                        break;

                    case InputStickState.HorizontalVerticaDeadzone:
                        axis2D = AdjustForHorizontalVerticaDeadzone(axis2D);
                        break;

                    case InputStickState.Clamp8WayDirectional:
                        axis2D = AdjustFor8WayDirectional(axis2D);
                        break;

                    case InputStickState.Dynamic8WayClamping:
                        // This mode ignores the axis computed above and builds its result from
                        // StickHistory, which has just received the deadzoned axis.
                        axis2D = DynamicStickClamping.CalculateClamp(StickHistory);
                        break;
                }

                InputVectorXZCameraAdjusted = ConvertAxis2DToCameraAlignedMovementVector(axis2D);
            }
            else
            {
                InputVectorXZCameraAdjusted = mFakedVectorXZCameraAdjusted;
            }
        }

        // Emulate DPad presses
        DPad.Up.Update(isMovementEnabled && InputVectorXZCameraAdjusted.z > 0.0f);
        // Each direction follows the sign of the final vector and is gated by isMovementEnabled,
        // so faked input alone presses nothing. A diagonal holds two directions at once.
        DPad.Down.Update(isMovementEnabled && InputVectorXZCameraAdjusted.z < 0.0f);
        DPad.Left.Update(isMovementEnabled && InputVectorXZCameraAdjusted.x < 0.0f);
        DPad.Right.Update(isMovementEnabled && InputVectorXZCameraAdjusted.x > 0.0f);
    }

    [System.Serializable]
    public class L2DSettings
    {
        // Both X and Y must be separately outside of this value to issue an adjusted input
        public const float AxisThreshold = 0.5f;
        /// <summary>
        /// Bounds for the horizontal remap in the else branch of AdjustFor2DControlsHelper.
        /// </summary>
        public const float AdjustFor2DMinStickX = 0.02f;
        public const float AdjustFor2DMaxStickX = 0.999999f;

        /// <summary>
        /// Degrees away from straight up: below the first value snaps to up and above the second
        /// snaps to down, which gives 90 degree cones with the defaults.
        /// </summary>
        public float StickAngleBoundaryUpToHorizontal = 45.0f;
        public float StickAngleBoundaryHorizontalToDown = 135.0f;
        /// <summary>
        /// Kept squared so it compares directly with sqrMagnitude.
        /// </summary>
        public float StickDeadzoneSqrBeforeConsideringUpOrDown = 0.1f * 0.1f;
    }

    [System.Serializable]
    public class DPadEmulation
    {
        [System.Serializable]
        public class DPadDirection
        {
            public bool IsPressedDown;
            public bool IsHeld;

            private float mPressedDuration;

            public void Update(bool isCurrentlyHeld)
            {
                // IsPressedDown is true only on the first held frame; IsHeld then stays true until
                // the input is released.
                IsPressedDown = IsHeld ? false : isCurrentlyHeld;
                IsHeld = IsPressedDown || (IsHeld ? isCurrentlyHeld : false);

                if (IsPressedDown)
                {
                    // Counting starts at half a frame: at a 0.016 second frame the duration reads
                    // 0.008, then grows by 0.016 each frame while held.
                    mPressedDuration = Time.deltaTime * 0.5f;
                }
                else if (IsHeld)
                {
                    mPressedDuration += Time.deltaTime;
                }
                else
                {
                    mPressedDuration = 0.0f;
                }
            }

            public bool IsPressedDownLongerThan(float minimumHeldSeconds)
            {
                // After release the duration is 0, so this returns false for any threshold that is
                // not negative.
                return mPressedDuration > minimumHeldSeconds;
            }

            public bool IsPressedDownLessThan(float minimumHeldSeconds)
            {
                // Also requires the direction to still be held.
                return IsHeld && mPressedDuration < minimumHeldSeconds;
            }

            public float GetPressedDuration()
            {
                return mPressedDuration;
            }
        }

        public DPadDirection Up;
        public DPadDirection Down;
        public DPadDirection Left;
        public DPadDirection Right;
    }

    [System.Serializable]
    public struct StickAngleSigned
    {
        /// <summary>
        /// False while the stick is inside the Input2D trip-wire threshold, in which case AngleDeg
        /// holds an older reading.
        /// </summary>
        public bool isUpToDate;
        public float AngleDeg;
    }

}
