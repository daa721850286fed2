/*
 * Builds a box trigger collider for each stored checkpoint when the spline starts, and keeps the
 * serialised checkpoint list in step with the spline's control points as curves are added, removed
 * or reset. Awake turns each CheckpointData into a Checkpoint with an inactive child collider and
 * a BezierCheckpointSplineTriggerEventSender that carries its checkpoint number. Start then
 * activates the colliders. Each checkpoint is keyed by its ControlPointIndex, and its checkpoint
 * number is that index divided by 3. The edit methods shift the keys of later entries by 3 so they
 * still match their control points. Trigger enter and exit calls from the senders are passed on
 * through the two Action fields.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.Events;

using TriggerEvent = TriggerEventSender<BezierCheckpointSplineTriggerEventSender, BezierCheckpointSpline>;

public class BezierCheckpointSpline : BezierSpline, ITriggerEventReceiver<BezierCheckpointSplineTriggerEventSender, BezierCheckpointSpline>
{
    /// <summary>
    /// Pairs a checkpoint's settings at runtime with the collider that Awake builds from them.
    /// </summary>
    public class Checkpoint
    {
        public CheckpointData Data;
        public BoxCollider Trigger;
    }

    [Serializable]
    public struct CheckpointData
    {
        public int ControlPointIndex;
        public Vector3 PositionOffset;
        public Vector3 Rotation;
        public Vector3 Size;
    }

    /// <summary>
    /// Serialised data, stored in insertion order rather than control point order, because
    /// CreateCheckpoint appends new entries at the end.
    /// </summary>
    [SerializeField] private CheckpointData[] mCheckpointData = new CheckpointData[0];
    /// <summary>
    /// Filled only in Awake, so CheckpointCount counts the checkpoints that existed then. Later
    /// CreateCheckpoint or DeleteCheckpoint calls change only mCheckpointData.
    /// </summary>
    private Checkpoint[] mCheckpoints = new Checkpoint[0];

    public int CheckpointCount => mCheckpoints.Length;
    public int CheckpointLayer;

    public Action<Collider, BezierCheckpointSplineTriggerEventSender> TriggerEnterEvent;
    public Action<Collider, BezierCheckpointSplineTriggerEventSender> TriggerExitEvent;

    private void Awake()
    {
        mCheckpoints = new Checkpoint[mCheckpointData.Length];

        for (int i = 0; i < mCheckpointData.Length; ++i)
        {
            mCheckpoints[i] = new Checkpoint
            {
                Data = mCheckpointData[i]
            };

            // The name and the later sibling index both use ControlPointIndex / 3, so control
            // point 6 gives "Checkpoint2".
            var triggerGameObject = new GameObject("Checkpoint" + (mCheckpoints[i].Data.ControlPointIndex / 3));
            // The object stays inactive until Start, so no trigger event can fire before the
            // second loop has added its sender component.
            triggerGameObject.SetActive(false);
            mCheckpoints[i].Trigger = triggerGameObject.AddComponent<BoxCollider>();
            mCheckpoints[i].Trigger.transform.SetParent(transform);
            // The control point is added to transform.position without the spline's rotation or
            // scale, then the per-checkpoint offset is added. The rotation below is local because
            // the parent has already been set.
            mCheckpoints[i].Trigger.transform.position = transform.position + GetControlPoint(mCheckpoints[i].Data.ControlPointIndex) + mCheckpoints[i].Data.PositionOffset;
            mCheckpoints[i].Trigger.transform.localEulerAngles = mCheckpoints[i].Data.Rotation;
            mCheckpoints[i].Trigger.size = mCheckpoints[i].Data.Size;
            mCheckpoints[i].Trigger.isTrigger = true;
            mCheckpoints[i].Trigger.gameObject.layer = CheckpointLayer;
        }

        // This runs as a second pass after every trigger is parented, so SetSiblingIndex can place
        // each trigger at its checkpoint number among the spline's children.
        for (int i = 0; i < mCheckpoints.Length; ++i)
        {
            int checkpointIndex = mCheckpoints[i].Data.ControlPointIndex / 3;
            mCheckpoints[i].Trigger.transform.SetSiblingIndex(checkpointIndex);
            
            var sender = mCheckpoints[i].Trigger.gameObject.AddComponent<BezierCheckpointSplineTriggerEventSender>();
            // Trackers copy this number into CurrentCheckpoint when the trigger is entered.
            sender.CheckpointIndex = checkpointIndex;
        }
    }

    private void Start()
    {
        for (int i = 0; i < mCheckpoints.Length; ++i)
        {
            mCheckpoints[i].Trigger.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Adds a spline curve after the given index control point
    /// </summary>
    /// <param name="index"> Index of the control point connected to the curve to extend </param>
    public override void AddCurveAfter(int index)
    {
        base.AddCurveAfter(index);
        // The new checkpoint sits at index + 3, the far endpoint of the curve just added.
        CreateCheckpoint(index + 3);
    }

    /// <summary>
    /// Adds a point immediately after the given index control point
    /// </summary>
    /// <param name="index"> Index of the control point </param>
    public override void AddPointImmediatelyAfter(int index)
    {
        base.AddPointImmediatelyAfter(index);
        
        // Like AddCurveAfter, this places the new checkpoint three control points past index.
        CreateCheckpoint(index + 3);
    }

    /// <summary>
    /// Appends a checkpoint with zero offset, zero rotation and unit size, then moves every older
    /// entry at or past index up by 3. For example, with entries 0, 3, 6, CreateCheckpoint(3)
    /// leaves 0, 6, 9 plus the new 3. Only the serialised data changes; no collider is built.
    /// </summary>
    public void CreateCheckpoint(int index)
    {
        CheckpointData checkpointData = new CheckpointData
        {
            PositionOffset = Vector3.zero
            , Rotation = Vector3.zero
            , Size = Vector3.one
            , ControlPointIndex = index
        };
        Array.Resize(ref mCheckpointData, mCheckpointData.Length + 1);
        mCheckpointData[mCheckpointData.Length - 1] = checkpointData;

        // The loop stops before the last element so the new entry is not shifted.
        for (int i = 0; i < mCheckpointData.Length - 1; ++i)
        {
            if (index <= mCheckpointData[i].ControlPointIndex) mCheckpointData[i].ControlPointIndex += 3;
        }
    }

    /// <summary>
    /// Removes the first entry whose ControlPointIndex equals index and lowers the remaining
    /// entries at or above index by 3. For example, 0, 3, 6, 9 with index 3 becomes 0, 3, 6. If
    /// nothing matches, nothing changes.
    /// </summary>
    public void DeleteCheckpoint(int index)
    {
        int checkpointIndex = -1;
        if ((checkpointIndex = checkpointIndex = Array.FindIndex(mCheckpointData, x => x.ControlPointIndex == index)) != -1)
        {
            mCheckpointData = mCheckpointData.Where((source, i) => i != checkpointIndex).ToArray();

            for (int i = 0; i < mCheckpointData.Length; ++i)
            {
                if (index <= mCheckpointData[i].ControlPointIndex) mCheckpointData[i].ControlPointIndex -= 3;
            }
        }
    }

    /// <summary>
    /// Returns the stored array itself, not a copy. Create and Delete replace the array, so a
    /// reference held across those calls stops matching the stored data.
    /// </summary>
    public CheckpointData[] GetCheckpointData()
    {
        return mCheckpointData;
    }

    /// <summary>
    /// Matches by ControlPointIndex, so this can change the offset, rotation and size but cannot
    /// move a checkpoint. Data whose index has no match is ignored.
    /// </summary>
    public void ApplyCheckpointChanges(CheckpointData checkpoint)
    {
        int i = -1;
        if ((i = Array.FindIndex(mCheckpointData, x => x.ControlPointIndex == checkpoint.ControlPointIndex)) != -1)
        {
            mCheckpointData[i] = checkpoint;
        }
    }

    /// <summary>
    /// A ControlPointIndex of -1 in the result means no checkpoint exists at that control point.
    /// </summary>
    public CheckpointData GetCheckpointDataFromControlPointIndex(int index)
    {
        int i = -1;
        if ((i = Array.FindIndex(mCheckpointData, x => x.ControlPointIndex == index)) != -1)
        {
            return mCheckpointData[i];
        }
        else 
        {
            return new CheckpointData { ControlPointIndex = -1 };
        }
    }

    public override void Reset()
    {
        base.Reset();

        // The loop runs from the end because each deletion shortens the array by one, which keeps
        // i in range. The loop ends with the array empty.
        for (int i = mCheckpointData.Length - 1; i >= 0; --i)
        {
            DeleteCheckpoint(mCheckpointData[i].ControlPointIndex);
        }

        // Adds one checkpoint at every control point whose index is a multiple of 3. These are
        // created in ascending order, so none is at or past a later index and nothing gets
        // shifted.
        for (int i = 0; i < mPoints.Length; ++i)
        {
            if (i % 3 == 0)
            {
                CreateCheckpoint(i);
            }
        }
    }

    /// <summary>
    /// The trigger senders call this method and the next one, passing the event on to any
    /// subscribers.
    /// </summary>
    public void OnTriggerEnterEvent(Collider collider, BezierCheckpointSplineTriggerEventSender sender)
    {
        TriggerEnterEvent?.Invoke(collider, sender);
    }
    public void OnTriggerExitEvent(Collider collider, BezierCheckpointSplineTriggerEventSender sender)
    {
        TriggerExitEvent?.Invoke(collider, sender);
    }
}
