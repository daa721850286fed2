/*
 * Keeps a list of items of type T, each paired with an OnDisableNotifier, and drops an item as
 * soon as its notifier reports that it was disabled. Subclasses decide how the highlighted item is
 * chosen and can change where the notifier is found. Awake must run before AddItem, because it
 * creates the delegate used for every subscribe and unsubscribe. Every removal path goes through
 * RemoveItem(int), so the notifier subscription and the list entry are undone together.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[DisallowMultipleComponent]
public abstract class PlayerSightItemTracker<T> : MonoBehaviour where T : Component
{
    /// <summary>
    /// Priority, distance and angle default to NaN, and only code that computes them, such as a
    /// subclass's FindHighlightedItem, fills them in.
    /// </summary>
    public struct TrackedItem
    {
        public T Item;
        public OnDisableNotifier OnDisableNotifier;
        public float ItemPriority { get; private set; }
        public float DistanceFromPlayer { get; private set; }
        public float AngleFromPlayerForward { get; private set; }

        public TrackedItem(T item, OnDisableNotifier onDisableNotifier, float itemPriority = float.NaN, float distanceFromPlayer = float.NaN, float angleFromPlayerForward = float.NaN)
        {
            Item = item;
            OnDisableNotifier = onDisableNotifier;

            ItemPriority = itemPriority;
            DistanceFromPlayer = distanceFromPlayer;
            AngleFromPlayerForward = angleFromPlayerForward;
        }

        public void Reset()
        {
            Item = null;
        }
    }

    public Action<TrackedItem> OnItemAddedToTracker;

    public abstract bool UseHeadTracker { get; }

    private const int mTrackedItemsInitialCapacity = 30;

    private Action<OnDisableNotifier> mOnItemDisabled;

    protected List<TrackedItem> mHighlightedItems = new List<TrackedItem>();

    protected virtual void Awake()
    {
        // Cached once so that every Subscribe and Unsubscribe call passes the same delegate
        // object.
        mOnItemDisabled = OnItemDisabled;
    }

    public abstract TrackedItem? FindHighlightedItem();

    public virtual void AddItem(T item)
    {
        // Removing first keeps an item from being listed twice, and re-adding moves it to the end
        // of the list with a fresh subscription.
        RemoveItem(item);

        TrackedItem trackedItem = new TrackedItem(item, FindItemOnDisableNotifier(item));
        mHighlightedItems.Add(trackedItem);
        trackedItem.OnDisableNotifier.Subscribe(mOnItemDisabled);

        if(OnItemAddedToTracker != null)
        {
        	OnItemAddedToTracker(trackedItem);
        }
    }

    /// <summary>
    /// Matches on the notifier rather than the item, since the notifier is all the callback
    /// receives.
    /// </summary>
    private void OnItemDisabled(OnDisableNotifier item)
    {
        for(int i = 0; i < mHighlightedItems.Count; ++i)
        {
            if(mHighlightedItems[i].OnDisableNotifier == item)
            {
                RemoveItem(i);
                return;
            }
        }
    }

    public void RemoveItem(T item)
    {
        for(int i = 0; i < mHighlightedItems.Count; ++i)
        {
            if(mHighlightedItems[i].Item == item)
            {
                RemoveItem(i);
                return;
            }
        }
    }

    protected void RemoveItem(int index)
    {
        mHighlightedItems[index].OnDisableNotifier.Unsubscribe(mOnItemDisabled);
        mHighlightedItems.RemoveAt(index);
    }

    public void ClearItems()
    {
        // Walks backwards so that each RemoveAt leaves the indices still to visit unchanged.
        for(int i = mHighlightedItems.Count - 1; i >= 0; --i)
        {
            RemoveItem(i);
        }
    }

    protected virtual OnDisableNotifier FindItemOnDisableNotifier(T item)
    {
        return ((Component)item).GetComponentWithAssert<OnDisableNotifier>();
    }
}
