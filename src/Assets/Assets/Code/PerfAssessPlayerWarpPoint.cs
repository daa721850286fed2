using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Profiling;

#if UNITY_EDITOR_WIN && CONFIG_DEBUG

using Debug = UnityEngine.Debug;
#endif


public class PerfAssessPlayerWarpPoint : MonoBehaviour
{
}
