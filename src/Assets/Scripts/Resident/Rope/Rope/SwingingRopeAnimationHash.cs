/*
 * Caches the swinging rope's Animator parameter and state hashes once, so animator calls can pass
 * integers instead of strings. It also cycles a 1-based index over the two shimmer position
 * blends.
 */
using UnityEngine;

public static class SwingingRopeAnimationHash {

  public static int AnimatorParameterSwingRigidity = Animator.StringToHash("SwingPosition");
  public static int AnimatorParameterSwingScale = Animator.StringToHash("SwingScale");
  public static int AnimatorParameterSwingSpeed = Animator.StringToHash("SwingSpeed");
  public static int AnimatorParameterRopeLength = Animator.StringToHash("RopeLength");

  public static int AnimatorParameterIsSwingingEnabled = Animator.StringToHash("IsSwingingEnabled");

  public static int AnimatorParameterShimmerPosition1 = Animator.StringToHash("ShimmerPosition1");
  public static int AnimatorParameterShimmerPosition2 = Animator.StringToHash("ShimmerPosition2");
  public static int AnimatorParameterShimmerStrength = Animator.StringToHash("ShimmerStrength");
  public const int TotalShimmerBlends = 2;

  public static int AnimationParameterShimmerTrigger = Animator.StringToHash("Shimmer");
  public static int AnimationParameterShimmerBlendCurrentIndex = Animator.StringToHash("ShimmerBlendCurrentIndex");

  public static int AnimatorAnimationStateSwinging = Animator.StringToHash("Swinging");
  public static int AnimatorAnimationStateIdle = Animator.StringToHash("Idle");

  /// <summary>
  /// Maps blend index 1 or 2 to its shimmer position hash; any other index, including 0, returns
  /// -1.
  /// </summary>
  public static int ShimmerPositionHashFromCurrentBlendIndex(int index) {
    switch (index) {
      case 1: {
          return AnimatorParameterShimmerPosition1;
        }
      case 2: {
          return AnimatorParameterShimmerPosition2;
        }
      default: {
          return -1;
        }
    }
  }

  public static void IncrementShimmerBlendIndex(ref int index) {
    ++index;
    // Wraps past TotalShimmerBlends back to 1: 1 becomes 2 and 2 becomes 1, while a start of 0
    // first becomes 1.
    if(index > TotalShimmerBlends) {
      index = 1;
    }
  }
}
