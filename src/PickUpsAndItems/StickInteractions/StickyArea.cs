/*
 * Marker component identifying sticky area patches for StickyAreaTracker.
 */
using UnityEngine;

public class StickyArea : MonoBehaviour
{
}
