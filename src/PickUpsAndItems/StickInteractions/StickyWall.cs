/*
 * Marker component identifying sticky wall patches for StickyWallTracker.
 */
using UnityEngine;

public class StickyWall : MonoBehaviour
{
}
