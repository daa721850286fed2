/*
 * A UI tween that carries one collectible's value, identifier, direction (collecting or not) and
 * finish sound event, which controllers read in their tween callbacks. The image is shown at full
 * alpha on Initialise and hidden when the tween finishes.
 */
using UnityEngine;

public class CollectibleHUDTween : UIElementTween
{
    private UIImageController mCollectibleImageController;

    protected override void Awake()
    {
        base.Awake();
        // Caches this object's pool handle so controllers can return it after the tween.
        CollectiblePoolableObject = base.gameObject.GetComponentWithAssert<PoolableGameObject>();
        mCollectibleImageController = base.gameObject.GetComponentWithAssert<UIImageController>();
    }

    public void Initialise(IUITweenControllerDelegate tweenControllerDelegate,bool unscaled, int collectibleValue, bool isCollecting, int collectibleIdentifier = 0, AK.Wwise.Event aKCollectibleTweenFinish = null)
    {
        // The base setup runs first, then the collectible data is stored.
        Initialise(tweenControllerDelegate, unscaled);
        CollectibleValue = collectibleValue;
        CollectibleIdentifier = collectibleIdentifier;
        IsCollecting = isCollecting;
        AKCollectibleTweenFinish = aKCollectibleTweenFinish;
        mCollectibleImageController.Alpha = 1.0f;
    }

    protected override void OnTweenFinished()
    {
        base.OnTweenFinished();
        mCollectibleImageController.Alpha = 0.0f;
    }

    public int CollectibleValue { get; set; }
    public int CollectibleIdentifier { get; set; }
    public PoolableGameObject CollectiblePoolableObject { get; set; }
    public bool IsCollecting { get; set; }
    public AK.Wwise.Event AKCollectibleTweenFinish { get; set; }
}
