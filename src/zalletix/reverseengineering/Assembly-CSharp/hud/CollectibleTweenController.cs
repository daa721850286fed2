/*
 * Animates collectibles between the world and a HUD counter and keeps the counter in step with
 * them. Collecting tweens add their value when they finish, so the number rises as each item
 * lands. Spending tweens subtract when they start, so it drops as each item leaves.
 * RemoveCollectible changes the counter at once, or switches it to infinite.
 */
using AK.Wwise;
using UnityEngine;

public class CollectibleTweenController : CollectibleTweenControllerBase 
{
    public HudCounterController CounterController;

    protected override void Awake()
    {
        base.Awake();
        HudTweenLocationDelegate = CounterController;
    }

    public void TweenCollectibleToHud(Vector3 collectiblePosition,Vector3 collectibleScale, int collectibleValue)
    {
        TweenCollectibleToHud(collectiblePosition, collectibleScale, collectibleValue, 0, CounterController.GetTweenPosition());        
    }

    public void SpendCollectible(Vector3 collectibleEndPosition, int amount, int valuePerCollectible, IUICollectibleTweenControllerDelegate collectibleTweenControllerDelegate, float tweenEndScale = 0.2f, float timeBetweenItem = 0.05f, bool unscaled = false)
    {
        SpendCollectible(CounterController.GetTweenPosition(), collectibleEndPosition, amount, valuePerCollectible, timeBetweenItem, unscaled);
        // The delegate is stored after the base spend call starts the tweens.
        mCollectibleTweenControllerDelegate = collectibleTweenControllerDelegate;
    }

    public void RemoveCollectible(int amount, float timeBetweenItem = 0.1f, bool unscaled = false, bool infinite = false)
    {
        RemoveCollectible(CounterController.GetTweenPosition(), amount, timeBetweenItem, unscaled);

        // Zero or negative amounts leave the counter unchanged; with infinite set, the counter
        // becomes infinite instead of being reduced.
        if (amount > 0)
        {
            if (!infinite)
            {
                CounterController.AddValueToCounter(-amount);
            }
            else
            {
                CounterController.SetCounterToInfinite();
            }
        }        
    }

    public override void OnTweenStart(UIElementTween elementTween)
    {
        base.OnTweenStart(elementTween);

        CollectibleHUDTween collectibleHUDTween = elementTween as CollectibleHUDTween;
        bool isCollecting = collectibleHUDTween.IsCollecting;
        // Example: spending 3 items worth 5 each lowers the counter by 5 as each tween starts, 15
        // in total.
        if (!isCollecting)
        {
            CounterController.AddValueToCounter(-collectibleHUDTween.CollectibleValue);
        }
    }

    public override void OnTweenFinished(UIElementTween elementTween)
    {
        base.OnTweenFinished(elementTween);

        CollectibleHUDTween collectibleHUDTween = elementTween as CollectibleHUDTween;
        bool isCollecting = collectibleHUDTween.IsCollecting;
        // Example: collecting 3 coins worth 5 each raises the counter by 5 as each tween lands.
        if (isCollecting)
        {
            CounterController.AddValueToCounter(collectibleHUDTween.CollectibleValue);
        }
    }
}
