/*
 * Base warp point that supplies where a warp lands and how it faces. Both the position and the
 * rotation come from TransformPositionOverride when one is set, and otherwise from this object's
 * own transform. LevelEntranceWarpData and NPCWarpData derive from it.
 */
using UnityEngine;

public class OverworldWarpData : MonoBehaviour
{
    public Transform TransformPositionOverride;
    public OverworldAreaData OverworldArea;

    public Vector3 WarpPosition
    {
        get
        {
            // Unity's != null also treats a destroyed override as null, so the warp falls back to
            // this object's own transform.
            if (TransformPositionOverride != null)
            {
                return TransformPositionOverride.position;
            }

            return transform.position;
        }
    }

    public Quaternion WarpRotation
    {
        get
        {
            if (TransformPositionOverride != null)
            {
                return TransformPositionOverride.rotation;
            }

            return transform.rotation;
        }
    }
}
