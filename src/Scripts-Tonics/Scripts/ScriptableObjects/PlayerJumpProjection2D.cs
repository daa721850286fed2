/*
 * Declares a plain class with no members.
 */
using UnityEngine;

public class PlayerJumpProjection2D
{
}
