using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// FollowList causes a sequence of one or more transforms to follow a parent transform.
/// 
/// The chain of transforms follow each other - Each transforms follows the transform
///  that is ahead of it in the list instead of following the parent directly.  This can
///  cause fun visual effects like snake-like movement in tails and non-rigid body wacky
///  appendages.
/// 
/// AddToList and RemoveFromList can be used to dynamically change the transforms that
///  are in the list.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class FollowList : MonoBehaviour
{
    // Fields //////////////////////////////////////////////////////////////////////////////////////////////////////////

    public Vector3 FollowOffset;
    public float RespawnDistance = 30;
    public float FollowDistance = 2;
    public float FollowSpeed = 6;

    private List<Transform> mFollowers = new List<Transform>();

    // Public Functions ////////////////////////////////////////////////////////////////////////////////////////////////

    public void AddToList(Transform newFollower)
    {
        // Duplicates are allowed; RemoveFromList drops one occurrence per call.
        mFollowers.Add(newFollower);
    }

    public void RemoveFromList(Transform oldFollower)
    {
        if (mFollowers.Contains(oldFollower))
        {
            mFollowers.Remove(oldFollower);
        }
    }

    // Monobehaviour Methods ///////////////////////////////////////////////////////////////////////////////////////////

    private void FollowPosition(Vector3 position, Transform follower)
    {
        // The target sits behind the leader along this object's forward, not the leader's.
        position -= transform.forward * FollowDistance;
        Vector3 directionToExpectedPosition = position - follower.position;
        // Moves a FollowSpeed*deltaTime fraction of the gap each frame, e.g. 6*0.016 is about 10%;
        // above 1 it overshoots.
        follower.position += directionToExpectedPosition * FollowSpeed * Time.deltaTime;

        // Compared squared: beyond RespawnDistance from this object (30 gives 900) the follower
        // snaps to its target.
        if (transform.position.SquareDistance(follower.position) > Mathf.Pow(RespawnDistance, 2))
        {
            follower.position = position;
        }
    }

    // Update //////////////////////////////////////////////////////////////////////////////////////////////////////////

    private void Update()
    {
        if (mFollowers.Count > 0)
        {
            Vector3 offset = transform.rotation * FollowOffset;
            FollowPosition(transform.position + offset, mFollowers[0]);
        }

        // Earlier followers move first, so each one chases its leader's position from this same
        // frame.
        for (int followerIndex = 1; followerIndex < mFollowers.Count; ++followerIndex)
        {
            FollowPosition(mFollowers[followerIndex - 1].position, mFollowers[followerIndex]);
        }
    }
}
