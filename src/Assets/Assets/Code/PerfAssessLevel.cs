using UnityEngine;

public abstract class PerfAssessLevel : MonoBehaviour
{
}
