using UnityEngine;

public class PlayerRigidbodyMover : RigidbodyMover {

  #region Member Variables

  private PlayerLogic mPlayerLogic;

  #endregion

  #region Init

  protected override void Awake() {
    base.Awake();
    mPlayerLogic = this.GetComponentWithAssert<PlayerLogic>();
  }

  #endregion

  #region Update

  public override void DoFixedUpdate() {
    // Player is handled by player-related controllers,
    // so we don't need to update velocity;
    // most velocity adjustment comes from controller passing
    // controller velocity back to player, which handled by
    // calling this function
    if (Rigidbody.isKinematic) {
      base.DoFixedUpdate();
    }
    else {
      if (HasController) {

        // True only on the first tick after a controller appears, because PreviousHasController is
        // stored at the end of every dynamic tick.
        bool hasNewController = HasController && !PreviousHasController;
        if (hasNewController) {

          // When we get a controller added, force our player velocity to adjust for un-spilled velocity
          // (if it's the same direction)
          Vector3 playerVelocity = mPlayerLogic.VelocityCache.GetVelocity();
          Vector3 playerVelocityAdjustedForUnSpilledControllerVelocity = playerVelocity;
          // Per axis, when the signs match, the player's speed is reduced by the controller's,
          // floored at zero. Player x=5 with controller x=3 gives 2; 2 against 3 gives 0; opposite
          // signs leave the axis alone. Mathf.Sign(0) is 1, so a zero counts as positive.
          for (int i = 0; i < 3; ++i) {
            float componentSign = Mathf.Sign(playerVelocity[i]);

            bool isPositive = Mathf.Sign(NewVelocity[i]) == componentSign;
            if (isPositive) {
              playerVelocityAdjustedForUnSpilledControllerVelocity[i] =
                Mathf.Max(Mathf.Abs(playerVelocity[i]) - Mathf.Abs(NewVelocity[i]), 0f) * componentSign;
            }
          }

          // Only the difference is added, so the cache is adjusted rather than overwritten.
          Vector3 adjustPlayerVelocity = playerVelocityAdjustedForUnSpilledControllerVelocity - playerVelocity;
          mPlayerLogic.VelocityCache.AddToVelocity(adjustPlayerVelocity);
        }

        mPlayerLogic.VelocityCache.AddToExternalVelocity(NewVelocity);
      }
      else {
        UnregisterFixedUpdate();
      }

      mPlayerLogic.VelocityCache.AddToVelocity(NewExitVelocity);

      // Stored before the velocities are cleared so the next tick can spot a newly added
      // controller.
      PreviousHasController = HasController;
      ClearVelocities();
    }
  }

  public Vector3 GetVelocityCacheVelocity() {
    return mPlayerLogic.VelocityCache.GetVelocity();
  }

  #endregion

}
