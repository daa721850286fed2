/*
 * Holds a 0-to-1 Length and references to the rope's SwingingRope and event dispatcher for use by
 * subclasses.
 */
using UnityEngine;

[RequireComponent(typeof(SwingingRope))]
[RequireComponent(typeof(ObjectEventDispatcher))]
public class SegmentedRope : MonoBehaviour {

  [Range(0f, 1f)]
  public float Length;

  protected SwingingRope mSwingingRope;
  protected ObjectEventDispatcher mObjEventDispatcher;

  private void Awake() {
    mSwingingRope = this.GetComponentWithAssert<SwingingRope>();
    mObjEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
  }

  protected void UpdateJointVisibility() {
    for (int i = 0; i < mSwingingRope.Joints.Count; ++i) {
      // Only joints strictly below this object's height stay active; a joint level with it is
      // hidden.
      mSwingingRope.Joints[i].gameObject.SetActive(mSwingingRope.Joints[i].position.y < transform.position.y);
    }
  }
}
