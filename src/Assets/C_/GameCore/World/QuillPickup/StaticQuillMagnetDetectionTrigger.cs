/*
 * Holds an assigned QuillPickup; it has no behaviour of its own.
 */
using UnityEngine;

public class StaticQuillMagnetDetectionTrigger : MonoBehaviour 
{
    public QuillPickup QuillPickup;
}
