/*
 * Holds references to an achievement's image and name text.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementItemController : MonoBehaviour
{
    public Image achievementImage;
    public Text achievementName;
}
