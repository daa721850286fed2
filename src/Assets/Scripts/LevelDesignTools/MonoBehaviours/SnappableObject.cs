/*
 * Editor-only component carrying a single Enabled flag, on by default.
 */
using UnityEngine;

public class SnappableObject : EditorOnlyMonoBehaviour
{
    public bool Enabled = true;
}
