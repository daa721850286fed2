using UnityEngine;

/// <summary>
/// MovableByOtherRigidbodyMover enables this object to be moved by another RigidbodyMover. The movement is achieved
///  by adding this object's RigidbodyMover's movement and rotation deltas to this object's RigidbodyMover.
/// </summary>
[RequireComponent(typeof(RigidbodyMover))]
public class MovableByOtherRigidbodyMover : MonoBehaviour
{
    // Fields ----------------------------------------------------------------------------------------------------------

    [SerializeField]
    private RigidbodyMover OtherRigidbodyMover;

    private RigidbodyMover mRigidbodyMover;


    // Unity Methods ---------------------------------------------------------------------------------------------------
    private void Awake()
    {
        mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
    }

    private void Start()
    {
        // Checked in Start so the serialized reference decides whether FixedUpdate runs.
        enabled = OtherRigidbodyMover != null;
    }

    private void FixedUpdate()
    {
        // Unity's null check is also true once the other mover is destroyed, which stops
        // following.
        if (!OtherRigidbodyMover)
        {
            enabled = false;
            return;
        }

        RigidbodyHelpers.RigidbodyMoverFollowOtherRigidbodyMover(mRigidbodyMover, OtherRigidbodyMover);
    }

    // Other Methods ---------------------------------------------------------------------------------------------------
    public void SetOtherRigidbodyMover(RigidbodyMover rigidbodyMover)
    {
        OtherRigidbodyMover = rigidbodyMover;
        // Assigning a mover enables following; null disables it until a mover is set again.
        enabled = OtherRigidbodyMover != null;
    }
}
