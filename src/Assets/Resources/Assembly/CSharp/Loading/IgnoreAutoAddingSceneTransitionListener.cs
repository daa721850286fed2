/*
 * Declares an empty MonoBehaviour that has no fields and no behaviour of its own.
 */
using UnityEngine;

public class IgnoreAutoAddingSceneTransitionListener : MonoBehaviour
{
}
