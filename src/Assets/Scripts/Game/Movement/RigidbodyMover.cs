using UnityEngine;

/// <summary>
/// Handles the physics of controlling a Rigidbody
/// </summary>
[DisallowMultipleComponent]
[RequireComponent(typeof(Rigidbody))]
public class RigidbodyMover : MonoBehaviour, IResettable
{
  public Rigidbody Rigidbody { get; private set; }

  private bool mTeleportPosition;
  private Vector3 mNewPosition = Vector3.zero;
  /// <summary>
  /// The y of the last requested velocity, subtracted next update to isolate how much vertical
  /// speed came from gravity.
  /// </summary>
  private float mNonGravityYVelocity;
  private bool mTeleportRotation;
  private Quaternion mNewRotation = Quaternion.identity;

  /// <summary>
  /// The body's own limit is stored so it can be restored once nothing drives rotation.
  /// </summary>
  private float mRigidbodyMaxAngularVelocity = float.PositiveInfinity;
  private bool mRequiresPositionUpdate;
  private bool mPreviousRequiresPositionUpdate;
  private bool mRequiresRotationUpdate;
  private bool mPreviousRequiresRotationUpdate;

  private bool mPreviousHasController;

  /// <summary>
  /// True only while a Move or Teleport request is pending for the coming fixed update.
  /// ClearVelocities drops it.
  /// </summary>
  public bool HasController
  {
    get { return mRequiresPositionUpdate || mRequiresRotationUpdate; }
  }

  public bool PreviousHasController
  {
    get { return mPreviousHasController; }
    protected set { mPreviousHasController = value; }
  }

  protected Vector3 NewVelocity { get; private set; }
  protected Vector3 NewExitVelocity { get; private set; }
  protected Vector3 NewAngularVelocityDegrees { get; private set; }
  protected Vector3 NewExitAngularVelocityDegrees { get; private set; }

  /// <summary>
  /// Returns the displacement this frame (Velocity+Teleport)
  /// </summary>
  public virtual Vector3 DisplacementThisFrame
  {
    get
    {
      if (mRequiresPositionUpdate)
      {
        if (mTeleportPosition)
        {
          return mNewPosition - transform.position;
        }
        return NewVelocity * Time.fixedDeltaTime;
      }
      // Without a request, the displacement comes from physics velocity. Kinematic bodies report
      // zero because their velocity is not used.
      return !Rigidbody.isKinematic ? Rigidbody.velocity * Time.fixedDeltaTime : Vector3.zero;
    }
  }

  /// <summary>
  /// Returns the rotation this frame
  /// </summary>
  public virtual Quaternion RotationThisFrame
  {
    get
    {
      if (mRequiresRotationUpdate)
      {
        if (mTeleportRotation)
        {
          // The delta is applied on the left, so new = delta * current.
          return mNewRotation * Quaternion.Inverse(transform.rotation);
        }
        return Quaternion.Euler(NewAngularVelocityDegrees * Time.fixedDeltaTime);
      }
      // Rigidbody.angularVelocity is in radians per second, while the other branch works in
      // degrees.
      return Quaternion.Euler(Rigidbody.angularVelocity * Mathf.Rad2Deg * Time.fixedDeltaTime);
    }
  }

  public bool TeleportPosition { get { return mTeleportPosition; } }

  public bool TeleportRotation { get { return mTeleportRotation; } }

  #region Monobehaviour

  protected virtual void Awake()
  {
    Rigidbody = this.GetComponentWithAssert<Rigidbody>();
    mRigidbodyMaxAngularVelocity = Rigidbody.maxAngularVelocity;
  }

  private void Start()
  {
    // Requests made before Start have already set HasController, so the mover joins the manager
    // now.
    if (HasController)
    {
      RegisterFixedUpdate();
    }
    else
    {
      UnregisterFixedUpdate();
    }
  }

  private void OnDestroy()
  {
    UnregisterFixedUpdate();
  }

  #endregion

  /// <summary>
  /// After ClearVelocities no request is pending, so the mover leaves the manager until the next
  /// Move or Teleport call. Clearing the previous flags stops the next update from wiping
  /// velocities.
  /// </summary>
  public void DoReset()
  {
    ClearVelocities();
    mPreviousRequiresPositionUpdate = false;
    mPreviousRequiresRotationUpdate = false;
    if (Rigidbody)
    {
      Rigidbody.velocity = Vector3.zero;
      Rigidbody.angularVelocity = Vector3.zero;
      Rigidbody.maxAngularVelocity = mRigidbodyMaxAngularVelocity;
    }
    if (HasController)
    {
      RegisterFixedUpdate();
    }
    else
    {
      UnregisterFixedUpdate();
    }
  }

  /// <summary>
  /// Updates the body's position and rotation by teleporting and/or adding the clamped velocities
  /// put into Move* this frame
  /// </summary>
  public virtual void DoFixedUpdate()
  {
    // While controlled, or on the first update after control ends, the body's velocity is replaced
    // by just the retained gravity. Requested velocities therefore do not pile up from one update
    // to the next.
    if (mRequiresPositionUpdate||mPreviousRequiresPositionUpdate)
    {
      // Example: body y velocity 1.5 with last requested y 2 retains -0.5. A positive result, or a
      // body without gravity, retains 0.
      float retainedGravity = GetRetainedGravity();
      Rigidbody.velocity = retainedGravity * Vector3.up;
    }
    if (mRequiresRotationUpdate || mPreviousRequiresRotationUpdate)
    {
      Rigidbody.angularVelocity = Vector3.zero;
    }
    // Unregistering inside DoFixedUpdate relies on the manager deferring removal while it
    // iterates.
    if (!HasController)
    {
      UnregisterFixedUpdate();
      Rigidbody.maxAngularVelocity = mRigidbodyMaxAngularVelocity;
    }
    // Position and rotation are applied before ClearVelocities, because ClearVelocities zeroes the
    // requests they read.
    UpdatePosition();
    UpdateRotation();
    // HasController is still the value for this update here; ClearVelocities resets it next.
    PreviousHasController = HasController;
    ClearVelocities();
  }

  private void UpdatePosition()
  {
    if (mRequiresPositionUpdate)
    {
      if (mTeleportPosition)
      {
        // Returning here skips both the requested and the exit velocity for this update, and
        // ClearVelocities then discards them.
        Rigidbody.position = mNewPosition;
        mTeleportPosition = false;
        return;
      }
      if (Rigidbody.isKinematic)
      {
        // Kinematic bodies ignore velocity, so the displacement for one fixed step is applied
        // through MovePosition.
        Rigidbody.MovePosition(Rigidbody.position + NewVelocity*Time.fixedDeltaTime);
      }
      else
      {
        // Added on top of the retained gravity set in DoFixedUpdate.
        Rigidbody.velocity += NewVelocity;
      }
    }
    if (!Rigidbody.isKinematic)
    {
      Rigidbody.velocity += NewExitVelocity;
    }
  }

  // Get retained gravity values for A_Gravity
  private float GetRetainedGravity()
  {
    // Negative, gravity
    // 1. getting the retained value
    return Mathf.Min(Rigidbody.useGravity?Rigidbody.velocity.y - mNonGravityYVelocity:0f, 0f);
  }

  private void UpdateRotation()
  {
    if (mRequiresRotationUpdate)
    {
      if (mTeleportRotation)
      {
        Rigidbody.rotation = mNewRotation;
        mTeleportRotation = false;
        return;
      }
      if (Rigidbody.isKinematic)
      {
        Rigidbody.MoveRotation(Rigidbody.rotation * Quaternion.Euler(NewAngularVelocityDegrees * Time.fixedDeltaTime));
      }
      else
      {
        // The limit is lifted so the requested spin is not clamped by physics.
        Rigidbody.maxAngularVelocity = float.PositiveInfinity;
        Rigidbody.angularVelocity += NewAngularVelocityDegrees * Mathf.Deg2Rad;
      }
    }
    if (!Rigidbody.isKinematic)
    {
      Rigidbody.angularVelocity += NewExitAngularVelocityDegrees * Mathf.Deg2Rad;
    }
  }

  protected void ClearVelocities()
  {
    // The flags must be saved before they are cleared, so the next DoFixedUpdate can wipe last
    // update's velocity once.
    mPreviousRequiresPositionUpdate = mRequiresPositionUpdate;
    mPreviousRequiresRotationUpdate = mRequiresRotationUpdate;
    // Saved before NewVelocity is zeroed, for GetRetainedGravity on the next update.
    mNonGravityYVelocity = NewVelocity.y;
    NewVelocity = Vector3.zero;
    NewExitVelocity = Vector3.zero;
    NewAngularVelocityDegrees = Vector3.zero;
    NewExitAngularVelocityDegrees = Vector3.zero;
    mTeleportPosition = false;
    mNewPosition = Vector3.zero;
    mTeleportRotation = false;
    mNewRotation = Quaternion.identity;
    mRequiresPositionUpdate = false;
    mRequiresRotationUpdate = false;
  }

  public void AddToPosition(Vector3 displacement)
  {
    // Example: 0.1 m with fixedDeltaTime 0.02 becomes 5 m/s for one step.
    AddToVelocity(displacement / Time.fixedDeltaTime);
  }

  public void AddToRotation(Vector3 displacement)
  {
    // Wrapping makes 350° mean -10°, so the body turns the short way.
    displacement = MoveMath.DegClampMinus180To180(displacement);
    AddToAngularVelocity(displacement / Time.fixedDeltaTime);
  }

  public void AddToRotation(Quaternion displacement)
  {
    AddToRotation(displacement.eulerAngles);
  }

  /// <summary>
  /// Request the rigidbody to store the position this fixed update.
  /// After updating, this will automatically be reset to false, allowing it to be called repeatedly.
  /// The last value set this frame before FixedUpdate will be used, any previous value will be discarded.
  ///
  /// The difference between this, and AddToPosition, is that no other velocities are handled this frame.
  /// Specifically extra velocities prior to a teleport (from AddToPosition*, AddToVelocity, or both) will be discarded and ignored.
  /// And extra velocities after a teleport (from AddToPosition*, AddToVelocity, AddToExitPosition*, AddToExitVelocity, or any combination) will cause a
  /// subsequent frame of motion.
  /// </summary>
  /// <param name="newPosition"></param>
  public void TeleportToPosition(Vector3 newPosition)
  {
    mNewPosition = newPosition;
    mTeleportPosition = true;
    SetRequiresPositionUpdate();
  }

  /// <summary>
  /// Request the rigidbody to store the rotation this fixed update.
  /// After updating, this will automatically be reset to false, allowing it to be called repeatedly.
  /// The last value set this frame before FixedUpdate will be used, any previous value will be discarded.
  /// 
  /// The difference between this, and AddToRotation, is that no other velocities are handled this frame.
  /// Specifically extra velocities prior to a teleport (from AddToRotation*, AddToAngularVelocity, or both) will be discarded and ignored.
  /// And extra velocities after a teleport (from AddToRotation*, AddToAngularVelocity, AddToExitRotation*, AddToExitAngularVelocity, or any combination) will cause a
  /// subsequent frame of angular velocity.
  /// </summary>
  /// <param name="newRotation"></param>
  public void TeleportToRotation(Quaternion newRotation)
  {
    mNewRotation = newRotation;
    mTeleportRotation = true;
    SetRequiresRotationUpdate();
  }

  /// <summary>
  /// Allows the rigidbody to move and rotate as if it were doing so with a velocity during this fixed update
  /// </summary>
  /// <param name="velocity">The target velocity of the Rigidbody0in meters per second</param>
  public void AddToVelocity(Vector3 velocity)
  {
    // Zero requests return early so they do not register the mover or mark it as controlled.
    if (velocity.IsZero())
    {
      return;
    }
    NewVelocity += velocity;
    SetRequiresPositionUpdate();
  }

  /// <summary>
  /// Applies a velocity after all other Moves have been completed. This method is helpful when wanting to apply an extra impulse, such as the wallbounce or launching from the ground.
  /// For behaviour that only occurs during Exit, such as sprint + slope launch momentum build up, checks for Exit (Rigidbody.useGravity).
  /// </summary>
  /// <param name="velocity">The target velocity of the Rigidbody0in meters per second</param>
  public void AddToExitVelocity(Vector3 velocity)
  {
    if (velocity.IsZero())
    {
      return;
    }
    // Exit velocity is applied only to non-kinematic bodies, so kinematic requests are dropped
    // here.
    if (Rigidbody.isKinematic)
    {
      return;
    }
    NewExitVelocity += velocity;
    SetRequiresPositionUpdate();
  }

  /// <summary>
  /// Allows the rigidbody to move and rotate as if it were doing so with a velocity during this fixed update
  /// </summary>
  /// <param name="angularVelocityDegrees">The target angular velocity of the Rigidbody in degrees per second</param>
  public void AddToAngularVelocity(Vector3 angularVelocityDegrees)
  {
    if (angularVelocityDegrees.IsZero())
    {
      return;
    }
    NewAngularVelocityDegrees += angularVelocityDegrees;
    SetRequiresRotationUpdate();
  }

  /// <summary>
  /// Applies an angular velocity after all other Moves have been completed. This method is helpful when wanting to apply an extra angular impulse, such as launching from the ground.
  /// For behaviour that only occurs during Exit, such as sprint + slope launch angular momentum build up, checks for Exit (Rigidbody.useGravity).
  /// </summary>
  /// <param name="angularVelocityDegrees">The target angular velocity of the Rigidbody in degrees per second</param>
  public void AddToExitAngularVelocity(Vector3 angularVelocityDegrees)
  {
    if (angularVelocityDegrees.IsZero())
    {
      return;
    }
    if (Rigidbody.isKinematic)
    {
      return;
    }
    NewExitAngularVelocityDegrees += angularVelocityDegrees;
    SetRequiresRotationUpdate();
  }

  public void SetRequiresPositionUpdate()
  {
    // Registration happens only on the first request of an update. Later calls find HasController
    // already true.
    if (!HasController)
    {
      RegisterFixedUpdate();
    }
    mRequiresPositionUpdate = true;
  }

  public void SetRequiresRotationUpdate()
  {
    if (!HasController)
    {
      RegisterFixedUpdate();
    }
    // The limit is lifted as soon as rotation is requested. DoFixedUpdate or DoReset restores it
    // once control ends.
    Rigidbody.maxAngularVelocity = float.PositiveInfinity;
    mRequiresRotationUpdate = true;
  }

  protected void RegisterFixedUpdate()
  {
    // Without a manager the mover is never stepped, and its requests are never applied.
    if (RigidbodyMoverManager.exists)
    {
      RigidbodyMoverManager.instance.RegisterFixedUpdate(this);
    }
  }

  protected void UnregisterFixedUpdate()
  {
    if (RigidbodyMoverManager.exists)
    {
      RigidbodyMoverManager.instance.UnregisterFixedUpdate(this);
    }
  }
}
