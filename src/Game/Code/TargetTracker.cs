/*
 * Abstract component that exposes some tracked target as a Transform.
 */
using UnityEngine;

public abstract class TargetTracker : MonoBehaviour
{
    public abstract Transform GetAsTransform();
}
