/*
 * Registry of live LevelCheckpoints built on ComponentTracker, with lookups by tag and by level
 * order. A tag query matches a checkpoint that carries any of the given tags.
 * GetNextSkipToCheckpoint sorts the registered checkpoints by ascending LevelOrder, then searches
 * them for an active, skip-to-enabled checkpoint whose LevelOrder is strictly greater than the
 * current one's.
 */
using System;
using System.Collections.Generic;

public class LevelCheckpointTracker : ComponentTracker<LevelCheckpointTracker, LevelCheckpoint>
{
    private struct FindWithTagsMatch : IComponentMatch<LevelCheckpoint>
    {
        public List<LevelCheckpointTag> Tags;

        public bool Match(LevelCheckpoint levelCheckpoint)
        {
            // An empty tag list matches no checkpoint.
            for (int i = 0; i < Tags.Count; ++i)
            {
                if (levelCheckpoint.HasTag(Tags[i]))
                {
                    return true;
                }
            }

            return false;
        }
    }

    private struct FindNextSkipToCheckpointMatch : IComponentMatch<LevelCheckpoint>
    {
        public LevelCheckpoint CurrentCheckpoint;

        public bool Match(LevelCheckpoint levelCheckpoint)
        {
            if (!levelCheckpoint.gameObject.activeInHierarchy || !levelCheckpoint.CanBeSkippedTo)
            {
                return false;
            }

            // if current checkpoint is null, 
            // this is the first checkpoint we're colliding with on the way to the end of the level
            if (!CurrentCheckpoint)
            {
                return true;
            }

            // Strictly greater, so a checkpoint with equal order is never next. Example: current
            // order 2 with candidates 1, 2, 3 and 5 rejects 1 and 2, and 3 comes first in sorted
            // order.
            return (levelCheckpoint.LevelOrder > CurrentCheckpoint.LevelOrder);
        }
    }

    Comparison<LevelCheckpoint> mLevelOrderSortCompare;
    List<LevelCheckpointTag> mSingleTagList;

    public LevelCheckpointTracker()
    {
        mLevelOrderSortCompare = LevelOrderSortCompare;
        // A single list reused by the one-tag overload to avoid allocating on each call. Its
        // contents are only meaningful during that call.
        mSingleTagList = new List<LevelCheckpointTag>(1);
    }

    public void GetCheckpointsWithTag(List<LevelCheckpoint> list, List<LevelCheckpointTag> tags)
    {
        FindAll(list, new FindWithTagsMatch { Tags = tags });
    }

    public LevelCheckpoint GetCheckpointWithTag(List<LevelCheckpointTag> tags)
    {
        return Find(new FindWithTagsMatch { Tags = tags });
    }

    public LevelCheckpoint GetCheckpointWithTag(LevelCheckpointTag tag)
    {
        mSingleTagList.Clear();
        mSingleTagList.Add(tag);
        return GetCheckpointWithTag(mSingleTagList);
    }

    public LevelCheckpoint GetNextSkipToCheckpoint(LevelCheckpoint currentCheckpoint)
    {
        // Sorting on every call keeps the order correct after checkpoints register or unregister.
        Sort(mLevelOrderSortCompare);
        return Find(new FindNextSkipToCheckpointMatch { CurrentCheckpoint = currentCheckpoint });
    }

    private static int LevelOrderSortCompare(LevelCheckpoint lhs, LevelCheckpoint rhs)
    {
        return lhs.LevelOrder.CompareTo(rhs.LevelOrder);
    }
}
