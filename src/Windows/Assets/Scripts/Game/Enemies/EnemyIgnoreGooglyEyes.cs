/*
 * Empty MonoBehaviour declaring no fields, methods or Unity callbacks.
 */
using UnityEngine;

public class EnemyIgnoreGooglyEyes : MonoBehaviour
{
}
