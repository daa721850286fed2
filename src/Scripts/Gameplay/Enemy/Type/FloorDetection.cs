/*
 * Casts a ray straight down from DetectionOrigin each physics step to report whether the floor
 * there is a hazard or an edge. The nearest hit in either mask decides the result. A scenery hit
 * counts as an edge when the drop is large enough. A hazard-mask hit sets HazardDetected, and no
 * hit at all counts as an edge when ChecksForEdge is set.
 */
using UnityEngine;

public class FloorDetection : MonoBehaviour
{
    public Transform DetectionOrigin;
    public float DetectionDistance;
    public LayerMask SceneryCheckLayerMask;
    public LayerMask HazardCheckLayerMask;
    public bool ChecksForEdge;
    public float MinDropToCountAsEdge = 0.5f;

    public bool EdgeDetected { get; private set; }
    public bool HazardDetected { get; private set; }

    void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // Both flags reset on enable and disable, except while paused.
        EdgeDetected = false;
        HazardDetected = false;
    }

    void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        EdgeDetected = false;
        HazardDetected = false;
    }

    void FixedUpdate()
    {
        CheckFloor();
    }

    public void CheckFloor()
    {
        EdgeDetected = false;
        Ray ray = new Ray(DetectionOrigin.position, Vector3.down);
        RaycastHit raycastHit;
        Physics.Raycast(ray, out raycastHit, DetectionDistance,
            SceneryCheckLayerMask | HazardCheckLayerMask);

        EdgeDetected = false;
        HazardDetected = false;
        // A layer in both masks takes the scenery branch, where HasHitEdge treats it as no edge.
        if (HasHitMask(raycastHit, SceneryCheckLayerMask))
        {
            if (ChecksForEdge)
            {
                EdgeDetected = HasHitEdge(raycastHit);
            }
        }
        else
        {
            HazardDetected = HasHitMask(raycastHit, HazardCheckLayerMask);
            EdgeDetected = ChecksForEdge && !raycastHit.collider;
        }
    }

    private bool HasHitMask(RaycastHit raycastHit, LayerMask mask)
    {
        if (!raycastHit.collider)
        {
            return false;
        }

        return Layers.IsInLayerMask(raycastHit.collider.gameObject.layer, mask);
    }

    private bool HasHitEdge(RaycastHit raycastHit)
    {
        if (!raycastHit.collider || Layers.IsInLayerMask(raycastHit.collider.gameObject.layer, HazardCheckLayerMask))
        {
            return false;
        }

        // The height gap to this transform is taken as an absolute value, e.g. y 2 over a hit at y
        // 1.3 gives 0.7, which is an edge at the default 0.5.
        float heightDifference = Mathf.Abs(raycastHit.point.y - this.transform.position.y);
        return heightDifference >= MinDropToCountAsEdge;
    }
}
