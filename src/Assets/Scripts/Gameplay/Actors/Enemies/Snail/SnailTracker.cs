/*
 * Probes level geometry around the snail with raycasts and reports the results through events and
 * properties. CheckSurface casts down along the snail's up axis through GroundTracker, builds a
 * rotation aligned with the surface normal, registers landings, then looks ahead for a drop.
 * CheckClimb looks forward and up for a wall. Both the wall and the drop test need a hit whose
 * normal is nearly parallel to forward and no snail-instruction trigger ahead. The result is
 * stored in a SurfaceConfig local to the hit collider. CurrentSurface and mLastReleasedSurface
 * decide when a landing counts, and enabling the component clears detection state.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(GroundTracker))]
public class SnailTracker : MonoBehaviour
{
    /// <summary>
    /// Also used as the height of the wall and obstacle ray origins.
    /// </summary>
    private static readonly float sMaxSlopeAllowed = 0.25f;
    private static readonly float sSurfaceCheckDistance = 2f;
    private static readonly float sSurfaceCheckOriginVerticalOffset = 0.5f;
    private static readonly float sSurfaceReCheckDirHorzitonalOffset = 0.25f;
    /// <summary>
    /// Negative, so those rays start half a unit behind the snail.
    /// </summary>
    private static readonly float sWallCheckHorizontalOffset = -0.5f;
    private static readonly float sDropCheckOriginVerticalOffset = 0.25f;
    private static readonly float sDropCheckDirVerticalOffset = 0.25f;
    private static readonly float sInstructionCheckOriginVerticalOffset = 0.5f;
    private static readonly float sInstructionCheckOriginHorizontalOffset = -0.5f;

    /// <summary>
    /// OnFall fires when the surface was lost and the wider recheck finds one again.
    /// </summary>
    public Action OnLand;
    public Action OnFall;
    public Action OnDrop;
    public Action OnClimb;

    [Tooltip("This determines what is considered a wall (based on the dot product of the player and the wall)")]
    public float WallThreshold = .95f;
    [Tooltip("This determines what is considered an obstacle (based on the dot product of the player and the wall)")]
    public float ObstacleThreshold = .85f;
    [Tooltip("This determines  how early the snail detects the wall")]
    public float WallAnticipation = 2.45f;
    [Tooltip("This determines  how early the snail detects a drop")]
    public float DropAnticipation = 5f;

    public DevBool ShowWallTrack = false;
    public DevBool ShowDropTrack = false;
    public DevBool ShowGroundNormal = false;
    public DevBool ShowLandingPoint = false;

    /// <summary>
    /// Filled by SetSurfaceFromHit when a climb or drop is detected, and read as the target of a
    /// surface change.
    /// </summary>
    public SurfaceConfig Wall = new SurfaceConfig();
    public SurfaceConfig Drop = new SurfaceConfig();

    public RaycastHit SurfaceHit { get; private set; }
    public Quaternion SurfaceRotation { get; private set; }
    public Collider CurrentSurface { get; private set; }

    public SnailInstruction.InstructionType CurrentInstruction { get; private set; }
    /// <summary>
    /// Unity's collider truth test, so a destroyed collider also counts as not stuck.
    /// </summary>
    public bool IsStuckToSurface { get { return CurrentSurface; } }

    /// <summary>
    /// Surface released through ClearSurface(true); IsValidLandingSurface refuses it until another
    /// landing clears it.
    /// </summary>
    private Collider mLastReleasedSurface;
    private GroundTracker mGroundTracker;
    /// <summary>
    /// Shared buffer; a ray's hits beyond five are not seen.
    /// </summary>
    private RaycastHit[] mRayHits = new RaycastHit[5];

    /// <summary>
    /// Only CheckDrop sets this to true and only OnEnable clears it. While true, CheckClimb returns
    /// early and the lost-surface recheck is skipped.
    /// </summary>
    public bool DropDetected
    {
        get;
        set;
    }
    public bool WallDetected
    {
        get;
        set;
    }

    private void Awake()
    {
        mGroundTracker = this.GetComponentWithAssert<GroundTracker>();
    }

    private void OnEnable()
    {
        // While paused, enabling keeps the earlier detection state instead of resetting it.
        if (Singleton<PauseController>.instance.IsPaused) return;
        mLastReleasedSurface = null;
        DropDetected = false;
        WallDetected = false;
        CurrentSurface = null;
        CurrentInstruction = SnailInstruction.InstructionType.None;
    }

    public void CheckSurface(Level2DDirection dir)
    {
        if (!mGroundTracker) mGroundTracker = this.GetComponentWithAssert<GroundTracker>();
        SurfaceHit = GetSurfaceHit();
        if (SurfaceHit.collider)
        {
            
            // Crossing the depth axis with the normal gives the surface tangent in the travel
            // direction. For a floor normal (0,1,0), Left gives (-1,0,0) and Right gives (1,0,0).
            Vector3 orientation = Vector3.Cross(dir == Level2DDirection.Left ? Vector3.forward : -Vector3.forward, SurfaceHit.normal);
            // SurfaceRotation keeps its previous value when nothing was hit.
            SurfaceRotation = Quaternion.LookRotation(orientation, SurfaceHit.normal);
        }
        // Landing is checked before CheckDrop, so OnLand can fire in the same step as OnDrop.
        if (IsValidLandingSurface(SurfaceHit.collider)) NotifyLanding(SurfaceHit.collider);
        CheckDrop();

        // The recheck starts 0.5 up and aims down and slightly forward with a length of 1, to
        // catch ground just ahead that the straight-down probe missed.
        if (!SurfaceHit.collider && !DropDetected) // we lost our surface...
        {
            Vector3 localPosition = transform.up * sSurfaceCheckOriginVerticalOffset;
            Vector3 localDirection = -transform.up + transform.forward * sSurfaceReCheckDirHorzitonalOffset;
            bool hit;
            SurfaceHit = mGroundTracker.GetSurfaceHit(localPosition, localDirection, out hit, 1f);
            if (SurfaceHit.collider && OnFall != null) OnFall();
        }

        // Set from the final hit, so it becomes null when neither probe found a surface.
        CurrentSurface = SurfaceHit.collider;
    }

    private void SetSurfaceFromHit(SurfaceConfig surface, RaycastHit hit)
    {
        surface.Surface = hit.collider.transform;
        surface.LocalPosition = surface.Surface.InverseTransformPoint(hit.point);
        surface.LocalUp = surface.Surface.InverseTransformDirection(hit.normal);
        // The snail's right axis lies along the level's depth axis, so crossing the normal with it
        // gives a direction along the hit surface in the level plane. This becomes the forward of
        // the target pose.
        var distFixingVect = Vector3.Cross(hit.normal, -transform.right);
        distFixingVect.z = 0;
        surface.LocalForward = surface.Surface.InverseTransformDirection(distFixingVect);
    }

    public RaycastHit GetSurfaceHit()
    {
        bool slipped;
        // Probe 2 units long from half a unit above the snail along its own up axis; the slip flag
        // is ignored.
        return mGroundTracker.GetSurfaceHit(transform.up*sSurfaceCheckOriginVerticalOffset, -transform.up, out slipped, sSurfaceCheckDistance);
    }

    public RaycastHit CheckFloorSurface()
    {
        bool slipped;
        // Uses world up rather than the snail's up, with length 1, so it finds a floor whatever
        // the snail's orientation.
        RaycastHit result = mGroundTracker.GetSurfaceHit(Vector3.up*sSurfaceCheckOriginVerticalOffset, -Vector3.up, out slipped, 1f);
        Collider newSurface = result.collider;
        if (IsValidLandingSurface(newSurface)) NotifyLanding(newSurface);
        return result;
    }

    private bool IsValidLandingSurface(Collider newSurface)
    {
        // A landing needs no current surface, a real collider, and a collider other than the last
        // released one.
        return !CurrentSurface && newSurface && newSurface != mLastReleasedSurface;
    }

    private void NotifyLanding(Collider newSurface)
    {
        CurrentSurface = newSurface;
        // Clearing the released surface lets it be landed on again later.
        mLastReleasedSurface = null;
        if (OnLand != null) OnLand();
    }

    public bool CheckUpcomingInstruction()
    {
        // Origin half a unit up and half a unit behind the snail.
        Vector3 pos = transform.position + 
            transform.up*sInstructionCheckOriginVerticalOffset + 
            transform.forward * sInstructionCheckOriginHorizontalOffset;

        Vector3 dir = transform.forward * WallAnticipation;
        Ray ray = new Ray(pos, dir);
        var hitCount = Physics.RaycastNonAlloc(ray, mRayHits, WallAnticipation, Layers.LayerCollidesWithEnemies.Mask);
        if (hitCount > 0)
        {
            for (int i = 0; i < hitCount; i++)
            {
                // Any hit with the instruction tag counts, whatever its distance within
                // WallAnticipation.
                if (mRayHits[i].collider.CompareTag(Tags.TagSnailInstruction)) return true;
            }            
        }
        return false;
    }

    private void CheckDrop()
    {
        RaycastHit hit;
        // The origin is DropAnticipation ahead and 0.25 above the snail.
        var dirVect = transform.forward * DropAnticipation + transform.up*sDropCheckOriginVerticalOffset;
        Vector3 pos = transform.position + dirVect;
        // The ray points back toward the snail and a further 0.25 down. It hits the vertical face
        // of a ledge ahead, whose normal faces along forward.
        Vector3 dir = -dirVect - transform.up*sDropCheckDirVerticalOffset;
        // Sum of absolute components rather than the length. For a snail facing +x, dir is
        // (-5,-0.5,0), giving 5.5 against a true length of about 5.02.
        float checkDist = Mathf.Abs(dir.x) + Mathf.Abs(dir.y);
        Ray ray = new Ray(pos, dir);
        Color c = Color.red;
        if (Physics.Raycast(ray, out hit, checkDist, mGroundTracker.GroundMask, QueryTriggerInteraction.Ignore))
        {
            float d = Mathf.Abs(Vector3.Dot(hit.normal, transform.forward));
            if (d > WallThreshold && !CheckUpcomingInstruction())
            {
                // Drop is recorded before the two checks below, so it can be overwritten even when
                // no drop fires.
                SetSurfaceFromHit(Drop, hit);

                // This is here to prevent dropping before ascending from spider web
                ray = new Ray(transform.position + transform.up*sSurfaceCheckOriginVerticalOffset, transform.forward);
                // Blocks the drop if a wall lies within WallAnticipation straight ahead.
                if (!Physics.Raycast(ray, out hit, WallAnticipation, mGroundTracker.GroundMask, QueryTriggerInteraction.Ignore))
                {
                    // Casts down from one unit up and half a unit ahead; the drop only fires if no
                    // ground is found there, meaning the floor really ends just ahead.
                    ray = new Ray(transform.position + transform.up + transform.forward * .5f, -transform.up);
                    if (!Physics.Raycast(ray, out hit, checkDist, mGroundTracker.GroundMask, QueryTriggerInteraction.Ignore))
                    {
                        DropDetected = true;
                        c = Color.green;
                        if (OnDrop != null) OnDrop();
                    }
                }

            }
        }
    }

    public void CheckClimb()
    {
        // One wall at a time, only while on a surface, and never once a drop has been detected.
        if (WallDetected || !IsStuckToSurface || DropDetected) return;
        RaycastHit hit;
        Color c = Color.red;

        Vector3 pos = transform.position +
                      transform.forward * sWallCheckHorizontalOffset +
                      transform.up * sMaxSlopeAllowed;

        // Diagonal forward and up at 45 degrees in the snail's frame, WallAnticipation long.
        Vector3 dir = transform.forward + transform.up;
        Ray ray = new Ray(pos, dir);
        if (Physics.Raycast(ray, out hit, WallAnticipation, mGroundTracker.GroundMask, QueryTriggerInteraction.Ignore))
        {
            float d = Mathf.Abs(Vector3.Dot(hit.normal, transform.forward));
            if (d > WallThreshold && !CheckUpcomingInstruction())
            {
                WallDetected = true;
                SetSurfaceFromHit(Wall, hit);
                c = Color.green;
                if (OnClimb != null) OnClimb();
            }
        }
        else WallDetected = false;        
    }

    /// <summary>
    /// Unlike CheckClimb, it uses the caller's direction and ObstacleThreshold and does not look
    /// for instruction triggers.
    /// </summary>
    public bool CheckObstacle(Vector3 dir)
    {
        RaycastHit hit;

        Vector3 pos = transform.position +
                      dir * sWallCheckHorizontalOffset +
                      transform.up * sMaxSlopeAllowed;

        Vector3 ob = dir;
        Ray ray = new Ray(pos, ob);
        if (Physics.Raycast(ray, out hit, WallAnticipation, mGroundTracker.GroundMask, QueryTriggerInteraction.Ignore))
        {
            float d = Mathf.Abs(Vector3.Dot(hit.normal, dir));
            if (d > ObstacleThreshold)
            {
               return true;
            }
        }
        return false;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Instruction triggers are ignored while the component is disabled.
        if (!isActiveAndEnabled) return;
        if (!other.CompareTag(Tags.TagSnailInstruction)) return;
        var instruct = other.GetComponent<SnailInstruction>();
        // The instruction persists until ClearInstruction or the next OnEnable.
        if (instruct) CurrentInstruction = instruct.Instruction;
    }

    public void ClearSurface(bool releaseCurrent)
    {
        if (releaseCurrent) mLastReleasedSurface = CurrentSurface;
        CurrentSurface = null;
    }

    public void ClearInstruction()
    {
        CurrentInstruction = SnailInstruction.InstructionType.None;
    }

    /// <summary>
    /// Stores a point and axes in the surface's local space. Position and Rotation convert them
    /// back on every read, so they follow the surface if it moves; Surface must be set before
    /// either is read.
    /// </summary>
    public class SurfaceConfig
    {
        public Transform Surface;
        public Vector3 LocalPosition;
        public Vector3 LocalUp;
        public Vector3 LocalForward;
        public Vector3 Position { get { return Surface.TransformPoint(LocalPosition); } }
        public Quaternion Rotation
        {
            get
            {
                var up = Surface.TransformDirection(LocalUp);
                var forward = Surface.TransformDirection(LocalForward);
                return Quaternion.LookRotation(forward, up);
            }
        }
    }
}
