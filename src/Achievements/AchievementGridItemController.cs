/*
 * One achievements grid cell's image, button and event trigger, set by the grid screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AchievementGridItemController : MonoBehaviour
{
    public Image achievementImage;
    public Button achievementButton;
    public EventTrigger achievmentEvents;
}
