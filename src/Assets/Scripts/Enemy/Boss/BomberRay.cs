/*
 * Fits a line-rendered ray, an optional damaging box collider and optional particle effects to how
 * far a ray reaches. Each frame AdaptRay casts from this transform along Direction, in local axes,
 * up to 50 units against HitMask, ignoring triggers. The end point, in this transform's local
 * space, then shapes the line, the collider, the hit effect and the ray particles. A pooled hit
 * effect is fetched on the first hit and moved while hits continue. It is returned at once when
 * hits stop or on reset, and after a fade on disable.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class BomberRay : MonoBehaviour, IResettable
{
    public Vector2 Direction;
    public Attack BoundAttack;
    public GameObject HitFX;

    public ParticleSystem RayFX;

    public LayerMask HitMask;

    private static readonly float sMaxDistance = 50f;
    private static readonly float sAttackOffset = 1f;

    private BoxCollider mAttackCollider;
    private LineRenderer mLineRenderer;
    private bool mHitsScenery;
    private PoolableParticleSystem mHitFXPoolable;

    private void Awake()
    {
        mLineRenderer = this.GetComponentWithAssert<LineRenderer>();
        if (BoundAttack)
        {
            mAttackCollider = BoundAttack.GetComponentWithAssert<BoxCollider>();
        }
    }

    private void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        if(BoundAttack)
        {
            BoundAttack.gameObject.SetActive(true);
        }

        AdaptRay();
    }

    private void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        if (BoundAttack)
        {
            BoundAttack.gameObject.SetActive(false);
        }

        StopHitFX();
    }

    private void Update()
    {
        AdaptRay();
    }

    private void AdaptRay()
    {
        Vector3 end = GetLineEnd(this.Direction, 1f, out mHitsScenery);
        SetLine(transform.localPosition, end);
        if(BoundAttack)
        {
            SetAttackCollider(transform.localPosition, end);
        }
        
        if(mHitsScenery)
        {
            SetHitFX(end);
        }
        else
        {
            StopHitFX(true);
        }

        if(RayFX)
        {
            AdaptRayFX(end);
        }
    }

    private void AdaptRayFX(Vector3 end)
    {
        ParticleSystem.ShapeModule shape = RayFX.shape;

        // The shape position is carried from the particle system's space into this transform's
        // space, and scaling both points by Direction keeps only their offset along the ray. For
        // example, from (0.5,0.3,0) and end (10,0,0) with Direction (1,0) give a length of 9.5.
        Vector3 from = transform.InverseTransformPoint(RayFX.transform.TransformPoint(shape.position));
        from.Scale(Direction);
        end.Scale(Direction);

        shape.length = (end - from).magnitude;
    }

    private Vector3 GetLineEnd(Vector3 dir, float radiusOffset, out bool hitsScenery)
    {
        Vector3 worldDirection = transform.TransformDirection(dir);

        Ray ray = new Ray(transform.position, worldDirection);
        RaycastHit hit;

        hitsScenery = Physics.Raycast(ray, out hit, sMaxDistance, HitMask, QueryTriggerInteraction.Ignore);

        if (!hitsScenery)
        {
            // With no hit the end is Direction times 50, already in local space.
            return dir * sMaxDistance;
        }

        return transform.InverseTransformPoint(hit.point);
    }

    public void SetLine(Vector3 start, Vector3 end)
    {
        mLineRenderer.SetPosition(0, start);
        mLineRenderer.SetPosition(1, end);
    }

    private void SetAttackCollider(Vector3 start, Vector3 end)
    {
        // For Direction (1,0), up is (0,-1,0), which gives the box one unit of thickness across
        // the ray. With start at the origin and end at (10,0,0), dim becomes (9,0,0), size (9,1,3)
        // and center (5.5,0,0). The box therefore runs from one unit along the ray to the end
        // point and is 3 deep in z.
        Vector3 up = Vector3.Cross(Direction, Vector3.forward);
        Vector3 dim = end - start;
        dim.Scale(((Vector3)Direction).Abs());

        dim -= (Vector3)Direction * sAttackOffset;

        this.mAttackCollider.size = (up + dim + (Vector3.forward * 3)).Abs();
        this.mAttackCollider.center = (dim * 0.5f) + ((Vector3)Direction * sAttackOffset);
    }

    private void SetHitFX(Vector3 position)
    {
        if (!HitFX || !isActiveAndEnabled)
        {
            return;
        }

        Vector3 worldPosition = transform.TransformPoint(position);
        Vector3 dir = transform.position - worldPosition;
        // Using forward as the view axis points the effect's up axis back toward the ray's origin.
        Quaternion rotation = Quaternion.LookRotation(Vector3.forward, dir);

        if (!mHitFXPoolable)
        {
            mHitFXPoolable = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(HitFX, null, worldPosition, rotation) as PoolableParticleSystem;
        }
        else
        {
            mHitFXPoolable.transform.position = worldPosition;
            mHitFXPoolable.transform.rotation = rotation;
        }
    }

    private void StopHitFX(bool disable = false)
    {
        if (mHitFXPoolable)
        {
            if(disable)
            {
                mHitFXPoolable.ReturnToPool();
            }
            else
            {
                mHitFXPoolable.ReturnToPoolAfterFade();
            }

            // Clearing the reference lets the next hit take a fresh object from the pool.
            mHitFXPoolable = null;
        }
    }

    public void DoReset()
    {
        StopHitFX(true);
    }
}
