/*
 * Asset holding solver iteration counts, each limited to 1–255 in the inspector.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PhysicsSolverIterationData", menuName = "Physics/PhysicsSolverIterationData")]
public class PhysicsSolverIterationData : ScriptableObject
{
    [Range(1, 255)] public int SolverIterations = 6;
    [Range(1, 255)] public int SolverVelocityIterations = 1;
}
