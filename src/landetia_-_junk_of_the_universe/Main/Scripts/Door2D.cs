/*
 * 2D door whose exit direction is normalised for the look position and direction; DirectionOnExit
 * (3,0,0) puts ExitLookPosition one unit right of FrontPoint. Awake turns FrontPoint 180 degrees
 * around the up axis when the exit faces negative x, and fetches the Animator under
 * DoorGameObject.
 */
using UnityEngine;

public class Door2D : Door
{
    public int DoorZ = 0;
    public Vector3 DirectionOnExit = Vector3.right;
    [HideInInspector]
    [System.NonSerialized]
    public Animator Animator = null;

    public Vector3 ExitLookPosition
    {
        get
        {
            return FrontPoint.position + DirectionOnExit.normalized;
        }
    }

    public Vector3 ExitLookDirection
    {
        get
        {
            return DirectionOnExit.normalized;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        if (ExitLookDirection.x < 0)
        {
            FrontPoint.transform.Rotate(Vector3.up, 180.0f);
        }

        if (DoorGameObject)
        {
            Animator = DoorGameObject.GetComponentInChildrenWithAssert<Animator>();
        }
    }
}
