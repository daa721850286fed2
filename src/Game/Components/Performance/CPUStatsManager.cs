/*
 * Empty singleton component that only declares its type through MonoBehaviourSingleton.
 */
using UnityEngine;

public class CPUStatsManager : MonoBehaviourSingleton<CPUStatsManager>
{
}
