/*
 * Tracks the sticky-patch trigger colliders the player overlaps, counting only those with a T
 * component on them or a parent. Enter adds a collider once and exit removes it. Each frame,
 * colliders whose object went inactive are pruned, and the first remaining one is the active
 * sticky.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StickyTracker<T> : MonoBehaviour where T : MonoBehaviour
{
    protected PlayerLogic PlayerLogic { get; private set; }
    /// <summary>
    /// Cached delegate so RemoveAll in Update does not create a new one every frame.
    /// </summary>
    private Predicate<Collider> mRemoveInactiveCollider;

    public void Awake()
    {
        this.PlayerLogic = this.GetComponentInParentWithAssert<PlayerLogic>();
        mRemoveInactiveCollider = CheckInactive;
    }

    private bool CheckInactive( Collider collider )
    {
        return collider.gameObject.activeInHierarchy == false;
    }

    protected List<Collider> mStickyColliders = new List<Collider>();

    void OnEnable()
    {
        // Re-enabling during a pause keeps the list; otherwise tracking starts empty.
        if ( Singleton<PauseController>.instance.IsPaused )
        {
            return;
        }

        mStickyColliders.Clear();
    }

    public bool IsInSticky
    {
        get
        {
            return mStickyColliders.Count > 0;
        }
    }

    void Update()
    {
        if ( mStickyColliders.Count > 0 )
        {
            mStickyColliders.RemoveAll( mRemoveInactiveCollider );
        }
    }

    public Collider ActiveSticky
    {
        get
        {
            // Throws on an empty list; check IsInSticky first.
            return mStickyColliders[0];
        }
    }

    void OnTriggerEnter( Collider other )
    {
        if ( other.CompareTag( Tags.TagStickyPatch ) == false )
        {
            return;
        }

        T sticky = other.GetComponentInParent<T>();

        if ( sticky && mStickyColliders.Contains( other ) == false )
        {
            mStickyColliders.Add( other );
            OnStickyEntered( other );
        }
    }

    void OnTriggerExit( Collider other )
    {
        if ( other.CompareTag( Tags.TagStickyPatch ) == false )
        {
            return;
        }

        mStickyColliders.Remove( other );
    }

    protected virtual void OnStickyEntered( Collider area )
    {
    }
}
