/*
 * Follows the target but aims at the nearest point on any enabled, active line renderer, checking
 * each pair of consecutive points as a segment. If no renderer qualifies, the goal is
 * DefaultTransform's position when one is set, otherwise the target's own.
 */
using UnityEngine;

public class RigidbodyFollowTargetClampToClosestLineRenderer : RigidbodyFollowTarget {

  public LineRenderer[] LineRenderers;
  public Transform DefaultTransform;

  protected override Vector3 GetMoveToPosition() {
    Vector3 targetTransformPosition = base.GetMoveToPosition();
    Vector3 closestPointAnyPathPosition = DefaultTransform ? DefaultTransform.position : targetTransformPosition;
    float closestPointAnyPathSquareDistance = float.MaxValue;
    for (int i = 0; i < LineRenderers.Length; ++i) {
      LineRenderer lineRenderer = LineRenderers[i];
      // Disabled renderers and renderers in inactive hierarchies are skipped, so toggling a path's
      // renderer or object changes which paths are candidates.
      if (!lineRenderer.enabled || !lineRenderer.gameObject.activeInHierarchy) {
        continue;
      }

      Vector3 closestPointPath = ClosestPointOnLineRenderer(lineRenderer, targetTransformPosition);
      float squareDistance = closestPointPath.SquareDistance(targetTransformPosition);
      if (squareDistance < closestPointAnyPathSquareDistance) {
        closestPointAnyPathPosition = closestPointPath;
        closestPointAnyPathSquareDistance = squareDistance;
      }
    }

    return closestPointAnyPathPosition;
  }

  private Vector3 ClosestPointOnLineRenderer(LineRenderer lineRenderer, Vector3 position) {
    if (lineRenderer.positionCount < 2) {
      // A renderer with fewer than two points yields the query point itself, at squared distance
      // zero, so it beats every other candidate.
      return position;
    }

    Vector3 closestPoint = position;
    float closestSquareDistance = float.MaxValue;
    for (int posIdx = 0; posIdx < lineRenderer.positionCount - 1; ++posIdx) {
      Vector3 p0 = lineRenderer.GetPosition(posIdx);
      Vector3 p1 = lineRenderer.GetPosition(posIdx + 1);

      // Local-space points are moved into world space so they can be compared with the world-space
      // target position.
      if (!lineRenderer.useWorldSpace) {
        p0 = lineRenderer.localToWorldMatrix.MultiplyPoint(p0);
        p1 = lineRenderer.localToWorldMatrix.MultiplyPoint(p1);
      }

      Vector3 intersection = Intersection.ClosestPositionOnLine(p0, p1, position);
      float intersectionSquareDistance = intersection.SquareDistance(position);
      if (intersectionSquareDistance < closestSquareDistance) {
        closestPoint = intersection;
        closestSquareDistance = intersectionSquareDistance;
      }
    }
    return closestPoint;
  }
}
