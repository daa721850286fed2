/*
 * Declares an empty subclass of PerfAssessLevel that adds no members.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Profiling;

/// <summary>
/// Declares an empty subclass of PerfAssessLevel that adds no members.
/// </summary>
public class PerfAssessLevelLevelEntrance : PerfAssessLevel
{
}
