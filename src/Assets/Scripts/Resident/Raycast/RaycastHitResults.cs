using System;
using UnityEngine;

/// <summary>
/// A class that details the result of a Physics RaycastHit
/// impact.
/// </summary>
public class RaycastHitResults {

  /// <summary>
  /// The raycast is not serialized to avoid some
  /// layout quirks, but is actually set properly by
  /// the controllers.
  /// </summary>
  [NonSerialized]
  [HideInInspector]
  public bool isRaycastHit;
  [NonSerialized]
  [HideInInspector]
  public Vector3 point;
  [NonSerialized]
  [HideInInspector]
  public Vector3 normal;
  [NonSerialized]
  [HideInInspector]
  public float distance;
  [NonSerialized]
  [HideInInspector]
  public Rigidbody attachedRigidbody;
  [NonSerialized]
  [HideInInspector]
  public GroundRigidbodyMover attachedGroundRigidbodyMover;
  [NonSerialized]
  [HideInInspector]
  public ObjectSurface objectSurface;
  [NonSerialized]
  [HideInInspector]
  public GameObject gameObject;
  [NonSerialized]
  [HideInInspector]
  public Collider collider;

  [NonSerialized]
  [HideInInspector]
  private ComponentCache mComponentCache;
  [NonSerialized]
  [HideInInspector]
  public bool DevIsCacheEnabled = true;

  public RaycastHitResults() {
    mComponentCache = new ComponentCache();

    reset();
  }

  private void reset() {
    isRaycastHit = false;
    point = Vector3.zero;
    // Resets to up, not zero, so a cleared result still has a usable normal.
    normal = Vector3.up;
    attachedRigidbody = null;
    attachedGroundRigidbodyMover = null;
    distance = 0f;
    objectSurface = null;
    gameObject = null;
    collider = null;
  }

  public void Clear() {
    reset();
  }

  public void DevDrawHit() {
    string hittedSurface = (!objectSurface) ? "none" : objectSurface.Settings.name;
  }

  /// <summary>
  /// Call when a the results received a valid ray hit
  /// </summary>
  /// <param name="hit">Hit.</param>
  public void MadeContact(RaycastHit hit) {
    isRaycastHit = true;
    normal = hit.normal;
    point = hit.point;
    distance = hit.distance;

    // Cleared first so a hit on a trigger or with no collider leaves these null instead of keeping
    // the previous object.
    objectSurface = null;
    gameObject = null;
    collider = null;


    // Trigger hits keep the point, normal and distance but carry no object, surface or rigidbody
    // data.
    if (hit.collider && !hit.collider.isTrigger) {
      Rigidbody rigidbody = hit.collider.attachedRigidbody;

      if (rigidbody) {
        // The mover lookup only runs when the rigidbody changes; hitting the same body again keeps
        // the earlier lookup.
        if (attachedRigidbody != rigidbody) {
          // Incase a move has triggered a new rigidbody this frame,
          // we will want to clear our cache. There are instances in the past
          // where we are trying to hit the platform, but clearing doesn't work -- this is to make sure this wont cause havoc
          attachedRigidbody = rigidbody;
          attachedGroundRigidbodyMover = rigidbody.GetComponent<GroundRigidbodyMover>();

          // Falls back to a mover on the body this rigidbody is jointed to.
          if (!attachedGroundRigidbodyMover) {
            Joint possibleJoint = rigidbody.GetComponent<Joint>();
            if (possibleJoint && possibleJoint.connectedBody) {
              attachedGroundRigidbodyMover = possibleJoint.connectedBody.GetComponent<GroundRigidbodyMover>();
            }
          }
        }
      }
      else {
        attachedRigidbody = null; // must force this so it is not a stale pointer
        attachedGroundRigidbodyMover = null; // must force this so it is not a stale pointer
      }

      gameObject = hit.collider.gameObject;
      collider = hit.collider;
      if (DevIsCacheEnabled) {
        MonoBehaviour objectSurfaceMono;
        bool hitObjectSurfaceInCache = mComponentCache.CanRecallMonoFromGameObject(hit.collider.gameObject, out objectSurfaceMono);
        if (!hitObjectSurfaceInCache) {
          objectSurfaceMono = mComponentCache.MemorizeMonoForGameObject(hit.collider.gameObject, hit.collider.GetComponent<ObjectSurface>());
        }
        // 'as' gives null when the stored component is not an ObjectSurface.
        objectSurface = objectSurfaceMono as ObjectSurface;
      }
      else {
        objectSurface = hit.collider.GetComponent<ObjectSurface>();
      }
    }
    else {
      attachedRigidbody = null;
      attachedGroundRigidbodyMover = null;
    }
  }

  /// <summary>
  /// Call when there are no collisions from the raycast,
  /// and this results needs to assume the max length of
  /// the raycast.
  /// </summary>
  /// <param name="rayLength">Ray length.</param>
  public void NoContact(float rayLength) {
    // Only the hit flag and distance change; point, normal, collider and surface keep their values
    // from the last contact.
    isRaycastHit = false;
    distance = rayLength;
  }
}
