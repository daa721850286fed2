/*
 * Component with no members; only its presence on a GameObject can matter.
 */
using UnityEngine;

public class AnalyticsVisualiserDataPoint : MonoBehaviour
{
}
