/*
 * Marks a rope's trigger collider and names the SwingingRope it belongs to.
 */
using UnityEngine;
using UnityEngine.Events;

public class SwingingRopeCollider : MonoBehaviour
{
    public SwingingRope SwingingRope;
}
