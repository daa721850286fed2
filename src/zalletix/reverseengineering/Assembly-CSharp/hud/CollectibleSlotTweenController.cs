/*
 * Tweens collectibles to numbered slots of a collected-coins view instead of to a single counter.
 * Slot positions come from the view. When a collecting tween finishes, the slot matching the
 * tween's identifier is marked picked up and the view plays its update animation.
 */
using UnityEngine;

public class CollectibleSlotTweenController : CollectibleTweenControllerBase 
{
    public UILevelCollectedCoinsViewController LevelCollectedCoinsViewController;

    protected override void Awake()
    {
        base.Awake();
        // The coins view serves as the base class's tween location delegate.
        HudTweenLocationDelegate = LevelCollectedCoinsViewController;
    }

    public void TweenCollectibleToHud(Vector3 collectiblePosition,Vector3 collectibleScale, int collectibleValue, int slotIndex)
    {
        // Slot index is forwarded as well, with the slot's position as the target.
        Vector3 tweenPosition = LevelCollectedCoinsViewController.GetTweenPosition(slotIndex);
        TweenCollectibleToHud(collectiblePosition, collectibleScale, collectibleValue, slotIndex, tweenPosition);
    }

    public void RemoveCollectible(int value, int slotIndex, bool unscaled = false, bool infinite = false)
    {
        Vector3 tweenPosition = LevelCollectedCoinsViewController.GetTweenPosition(slotIndex);
        // Uses the slot's position with zero delay between items; unscaled is forwarded as given.
        RemoveCollectible(tweenPosition, value, 0.0f, unscaled);      
    }

    public override void OnTweenFinished(UIElementTween elementTween)
    {
        base.OnTweenFinished(elementTween);

        // The cast expects every tween from this controller to be a CollectibleHUDTween.
        CollectibleHUDTween collectibleHUDTween = elementTween as CollectibleHUDTween;
        bool isCollecting = collectibleHUDTween.IsCollecting;
        if (isCollecting)
        {
            LevelCollectedCoinsViewController.SetCoinPickedUp(collectibleHUDTween.CollectibleIdentifier, true);
            LevelCollectedCoinsViewController.PlayUpdateAnimation();
        }
    }
}
