/*
 * Holds inspector settings for a breakable's small and large reward icons and whether one is
 * shown.
 */
using UnityEngine;

public class BreakableObjectRewardData : MonoBehaviour 
{
    public GameObject BreakbleObjectIconSmall;
    public GameObject BreakbleObjectIconLarge;
    public bool ShowRewardIcon;
}
