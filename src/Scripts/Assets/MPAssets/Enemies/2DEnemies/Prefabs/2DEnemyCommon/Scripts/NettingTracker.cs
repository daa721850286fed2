/*
 * Keeps the netting colliders, those carrying a Netting component, that this object's
 * NettingTrackerCollider triggers touch, and reports the surface settings of the main one through
 * IObjectSurfaceDetector. Trigger enter and exit events add and remove pooled NettingCollider
 * records and mirror each collider into NettingBounds. While at least one is touched, Update picks
 * the netting nearest the averaged centre of the reporting tracker colliders and caches its
 * ObjectSurface settings, or DefaultObjectSurfaceSettings if it has none. DoReset returns every
 * record to the pool and disables the component.
 */
using System.Collections.Generic;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class EnterNettingEvent : EventParams {}
public class ExitNettingEvent : EventParams {}

public class NettingTracker : MonoBehaviour, 
    ITriggerEventReceiver<NettingTrackerCollider, NettingTracker>,
    IObjectSurfaceDetector,
    IResettable
{
    public ObjectSurfaceSettings DefaultObjectSurfaceSettings;
    private ObjectSurfaceSettings mObjectSurfaceSettings;

    /// <summary>
    /// Mirrors the Collider of each record in mTouchingNettingColliders and is added to and removed
    /// from alongside it.
    /// </summary>
    public List<Collider> NettingBounds = new List<Collider>();

    static readonly int NettingCollidersPoolSize = 9;
    /// <summary>
    /// Pairs a touched netting collider with the tracker collider that reported it and with the
    /// netting's ObjectSurface, which may be absent.
    /// </summary>
    class NettingCollider
    {
        public Collider Collider;
        public NettingTrackerCollider TrackerCollider;
        public ObjectSurface ObjectSurface;

        public void Initialise(Collider collider, NettingTrackerCollider trackerCollider)
        {
            Collider = collider;
            TrackerCollider = trackerCollider;
            ObjectSurface = collider.GetComponent<ObjectSurface>();
        }

        public void Clear()
        {
            Collider = null;
            TrackerCollider = null;
            ObjectSurface = null;
        }
    }

    ObjectPool<NettingCollider>
        mNettingColliderPool = new ObjectPool<NettingCollider>(NettingCollidersPoolSize);

    List<NettingCollider> mTouchingNettingColliders = new List<NettingCollider>(NettingCollidersPoolSize);

    void Awake()
    {
        // Disabled until the first netting enter, so Update runs only while at least one record
        // exists.
        enabled = false;
    }

    void Update()
    {
        mObjectSurfaceSettings = null;
        var nettingCollider = GetPrimaryNettingCollider();

        // A netting without ObjectSurface falls back to DefaultObjectSurfaceSettings.
        if (nettingCollider.ObjectSurface)
        {
            mObjectSurfaceSettings = nettingCollider.ObjectSurface.Settings;
        }
        else
        {
            mObjectSurfaceSettings = DefaultObjectSurfaceSettings;
        }
    }

    public void OnTriggerEnterEvent(Collider collider, NettingTrackerCollider sender)
    {
        Netting netting = collider.GetComponent<Netting>();
        if (!netting)
        {
            return;
        }

        // Each enter adds a new record, even for a collider already in the list.
        NettingCollider nc = mNettingColliderPool.GetFromPool();
        nc.Initialise(collider, sender);
        mTouchingNettingColliders.Add(nc);
        NettingBounds.Add(nc.Collider);

        enabled = true;
    }

	public void OnTriggerExitEvent(Collider collider, NettingTrackerCollider sender)
	{
	    Netting netting = collider.GetComponent<Netting>();
        if (!netting)
        {
            return;
        }

        // FindNettingCollider returns the first record for this collider, so one exit removes one
        // record.
        NettingCollider nc = FindNettingCollider(collider);
        if (nc == null)
        {
            return;
        }
	    mTouchingNettingColliders.Remove(nc);
        NettingBounds.Remove(nc.Collider);
        nc.Clear();
        mNettingColliderPool.ReturnToPool(nc, true);

	    // Dropping to zero touched nettings stops Update.
	    if (mTouchingNettingColliders.Count == 0)
	    {
            enabled = false;
	    }
    }

    public void DoReset()
    {
        for (int i = 0; i < mTouchingNettingColliders.Count; ++i)
        {
            NettingCollider nc = mTouchingNettingColliders[i];
            nc.Clear();
            mNettingColliderPool.ReturnToPool(nc, true);
        }
        mTouchingNettingColliders.Clear();

        NettingBounds.Clear();
        mObjectSurfaceSettings = null;
        enabled = false;
    }

    public ObjectSurfaceSettings GetObjectSurfaceSettings()
    {
        return mObjectSurfaceSettings;
    }

    private NettingCollider FindNettingCollider(Collider collider)
    {
        for (int i = 0; i < mTouchingNettingColliders.Count; ++i)
        {
            NettingCollider nc = mTouchingNettingColliders[i];
            if (nc.Collider == collider)
            {
                return nc;
            }
        }
        return null;
    }

    public bool IsInNettingArea()
    {
        return mTouchingNettingColliders.Count > 0;
    }

    /// <summary>
    /// Averages the centres of the reporting tracker colliders with one term per record, so a
    /// tracker collider touching two nettings counts twice; the list must not be empty, which
    /// GetPrimaryNettingCollider checks.
    /// </summary>
    private Vector3 GetColliderCentre()
    {
        Vector3 centre = Vector3.zero;

        for (int i = 0; i < mTouchingNettingColliders.Count; ++i)
        {
            NettingCollider nc = mTouchingNettingColliders[i];
            Collider col = nc.TrackerCollider.Collider;
            centre += col.bounds.center;
        }

        centre /= mTouchingNettingColliders.Count;
        return centre;
    }

    /// <summary>
    /// Picks the netting whose bounds come nearest the averaged centre, by SquareDistance from its
    /// closest bounds point; for tracker centres (0,0,0) and (2,0,0) the centre is (1,0,0). On a
    /// tie the earlier record wins, since the comparison is strict.
    /// </summary>
    private NettingCollider GetPrimaryNettingCollider()
    {
        if (mTouchingNettingColliders.Count == 0)
        {
            return null;
        }

        Vector3 centre = GetColliderCentre();
        float shortestDistance = float.MaxValue;

        NettingCollider primaryNC = null;

        for (int i = 0; i < mTouchingNettingColliders.Count; ++i)
        {
            NettingCollider nc = mTouchingNettingColliders[i];
            Collider col = mTouchingNettingColliders[i].Collider;
            float distance = col.bounds.ClosestPoint(centre).SquareDistance(centre);
            if (distance < shortestDistance)
            {
                shortestDistance = distance;
                primaryNC = nc;
            }
        }

        return primaryNC;
    }

}
