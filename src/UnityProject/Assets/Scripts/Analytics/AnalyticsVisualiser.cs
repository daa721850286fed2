/*
 * Empty component whose RequireComponent attribute makes Unity add a CSVReader beside it.
 */
using UnityEngine;

[RequireComponent(typeof(CSVReader))]
public class AnalyticsVisualiser : MonoBehaviour
{
}
