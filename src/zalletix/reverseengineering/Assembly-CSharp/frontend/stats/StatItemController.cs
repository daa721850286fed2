/*
 * Holds the two text fields each stats row fills: the name and the value.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatItemController : MonoBehaviour 
{
    public Text statName;
    public Text statValue;
}
