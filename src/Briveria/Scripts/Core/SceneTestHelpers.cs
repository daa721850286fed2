/*
 * Shared strings naming the scene test asset path and the test runner object.
 */
using UnityEngine;

public static class SceneTestHelpers
{
    public static readonly string ScenesAssetPath = "Assets/Briveria/Data/Build/SceneTest.asset";
    public static readonly string TestRunnerObjectName = "Code-based tests runner";
}
