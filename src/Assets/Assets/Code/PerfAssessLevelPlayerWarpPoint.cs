using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Profiling;

/// <summary>
/// Adds no members, so all behaviour comes from PerfAssessLevel.
/// </summary>
public class PerfAssessLevelPlayerWarpPoint : PerfAssessLevel
{
}
