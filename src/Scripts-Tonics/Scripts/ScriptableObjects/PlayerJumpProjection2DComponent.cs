/*
 * Declares an edit-mode MonoBehaviour with no members.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PlayerJumpProjection2DComponent : MonoBehaviour
{
}
